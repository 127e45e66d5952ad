/*
 * Walks the user through the setup dialogs and holds the choices they make, such as the
 * destination folders, EULA path and launch flag. Each dialog is built with this wizard and moves
 * it on by setting WizardState. PrepareInstall picks the folders, shows the welcome dialog, then
 * reshows whichever dialog matches the current state until the state is ReadyToInstall or
 * UserCancelled. InstallComplete is called separately to show the result.
 */
namespace CustomBA
{
	using System;
	using System.Reflection;
	using System.Resources;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
	using System.Windows;
	
	public class Wizard
	{
		// App's public enums
		public enum State { eStateWelcome, eStateEula, eStateInstallLocation, eStateReadyToInstall, eStateInstalling, eStateIntalled, eStateDone, eStateUserCancelled };
		
		// App's private vars
		private Version		m_BundleVersion		= null;
		private string		m_sEulaPath;
		private State		m_eState;
		private string		m_sGdaDestinationFolder;
		private string		m_sStudioDestinationFolder;
		private bool		m_bLaunchGda;

		// App Dialogs
		private WelcomeDlg			m_dlgWelcome;
		private EulaDlg				m_dlgEula;
		private	InstallLocationDlg	m_dlgInstallLocation;
		private InstallCompleteDlg m_dlgInstallComplete;

		// App's public properties
		public string BundleVersion
		{
			get
			{
				return (this.m_BundleVersion == null) ? String.Empty : this.m_BundleVersion.ToString(3);
			}
			set
			{
				// If the text doesn't parse, TryParse leaves the field null, so the getter then
				// returns an empty string.
				Version.TryParse(value, out this.m_BundleVersion);
			}
		}

		public string EulaPath
		{
			get { return this.m_sEulaPath; }
			set { this.m_sEulaPath = value; }
		}

		public State WizardState
		{
			get { return this.m_eState; }
			set { this.m_eState = value; }
		}

		public string GdaDestinationFolder
		{
			get { return this.m_sGdaDestinationFolder; }
			set { this.m_sGdaDestinationFolder = value; }
		}

		public string StudioDestinationFolder
		{
			get { return this.m_sStudioDestinationFolder; }
			set { this.m_sStudioDestinationFolder = value; }
		}

		public bool LaunchGda
		{
			get { return this.m_bLaunchGda; }
			set { this.m_bLaunchGda = value; }
		}

		public string GetLocalizedString(string sKey)
		{
			ResourceManager rm = new ResourceManager("BootstrapperUI.Localization.Strings", Assembly.GetExecutingAssembly());

			string sRetString = "Unknown error";
			try
			{
				// "Unknown error" is returned only when this lookup throws.
				sRetString = rm.GetString(sKey);
			}
			catch { }
			
			return sRetString;
		}

		public void PrepareInstall()
		{
			string sProgramFilesPath = "";
			string sProgramFilesPath86 = "";

			// Is 64-bit Windows?
			if (Environment.Is64BitOperatingSystem == true)
			{
				sProgramFilesPath86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
				// ProgramW6432 gives the native 64-bit Program Files folder even when this process
				// runs as 32-bit, where SpecialFolder.ProgramFiles would point at the x86 folder.
				sProgramFilesPath = Environment.GetEnvironmentVariable("ProgramW6432");
			}
			else // 32-bit Windows can't have Wow6432Node, JalteTor Desktop App requires 64-bit operating system
			{
				MessageBox.Show("Error: Jaltetor Desktop App cannot be installed on a 32-bit operating system.");
				// The state is set to Done and the method returns before any dialog is created or
				// shown.
				this.m_eState = State.eStateDone;
				return;
			}

			// The GDA goes under 64-bit Program Files and the Studio goes under the x86 folder,
			// each in a JalteTor subfolder.
			this.GdaDestinationFolder		= sProgramFilesPath + "\\JalteTor";
			this.StudioDestinationFolder	= sProgramFilesPath86 + "\\JalteTor";

			// Start running the actual wizard
			m_dlgWelcome	= new WelcomeDlg(this);
			m_dlgEula       = new EulaDlg(this);
			m_dlgInstallLocation = new InstallLocationDlg(this);

			// Processing the welcome set starts things up
			this.m_dlgWelcome.ShowDialog();

			// While we not have reached the end of the setup sequence
			while (this.m_eState != State.eStateUserCancelled && this.m_eState != State.eStateReadyToInstall)
			{
				// Only the Welcome, Eula and InstallLocation states show a dialog here. The other
				// cases do nothing.
				switch(this.m_eState)
				{
					case State.eStateWelcome:

						this.m_dlgWelcome.ShowDialog();
						break;

					case State.eStateEula:

						this.m_dlgEula.ShowDialog();
						break;

					case State.eStateInstallLocation:

						this.m_dlgInstallLocation.ShowDialog();
						break;

					case State.eStateReadyToInstall:
						break;

					case State.eStateInstalling:
						break;

					case State.eStateIntalled:
						break;

					case State.eStateDone:
						break;

					case State.eStateUserCancelled:
						break;
				}
			}
		}

		// The install is complete, show the completion dialog
		public void InstallComplete(bool bSuccess)
		{
			// A new completion dialog is built on each call, with the success flag passed in.
			this.m_dlgInstallComplete = new InstallCompleteDlg(this, bSuccess);
			this.m_dlgInstallComplete.ShowDialog();
		}
	}
}
