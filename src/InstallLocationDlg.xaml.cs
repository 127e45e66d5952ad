/*
 * Lets the user choose the Gda and Studio destination folders stored on the shared Wizard, which
 * the text boxes read at construction and write back on every edit. Each browse handler accepts a
 * folder only if its drive is fixed and has room for everything that would land there, adding the
 * other product's and the roaming application data's minimums when they share that drive. Back,
 * Install and a confirmed Cancel or close record the next step in WizardState and hide the window,
 * leaving the Wizard to act on that state.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace CustomBA
{
	/// <summary>
	/// Interaction logic for InstallLocationDlg.xaml
	/// </summary>
	public partial class InstallLocationDlg : Window
	{
		Wizard m_Parent;
		
		/// <summary>
		/// Minimum free bytes per target (270, 160 and 800 MiB); the browse handlers sum those that
		/// fall on the chosen drive.
		/// </summary>
		private const long llMinimumSpaceForGDAInBytes = 283115520;
        private const long llMinimumSpaceForStudioInBytes = 167772160;
        private const long llMinimumSpaceForUserDataInBytes = 838860800;

		public InstallLocationDlg(Wizard parent)
		{
			InitializeComponent();
			m_Parent = parent;
			// Setting Text raises TextChanged, which writes the same value straight back to the
			// Wizard.
			textboxGdaDestinationFolder.Text = m_Parent.GdaDestinationFolder;
			textboxStudioDestinationFolder.Text = m_Parent.StudioDestinationFolder;
		}

		void btnBack_Click(object sender, RoutedEventArgs e)
		{
			// Navigation only sets the next state and hides; the Wizard decides what to show next.
			m_Parent.WizardState = Wizard.State.eStateEula;
			this.Hide();
		}

		void btnInstall_Click(object sender, RoutedEventArgs e)
		{
			m_Parent.WizardState = Wizard.State.eStateReadyToInstall;
			this.Hide();
		}

		void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			// Cancelling needs a Yes; on No the page stays open with its state unchanged.
			MessageBoxResult boxResult = MessageBox.Show(m_Parent.GetLocalizedString("Msg_confirmInstallCancel"), m_Parent.GetLocalizedString("Msg_goproInstall"), MessageBoxButton.YesNo);

			if (MessageBoxResult.Yes == boxResult)
			{
				m_Parent.WizardState = Wizard.State.eStateUserCancelled;
				this.Hide();
			}
		}

		private void btnGdaBrowse_Click(object sender, RoutedEventArgs e)
		{
			// We will use the old 'windows forms' dialog as it has a safeguard check to disallow network drives.
			System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
			dlg.ShowNewFolderButton = true;
			if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;

			try
			{
				// Reduces the chosen path to its root, e.g. D:\Apps\Gda gives D:\, so DriveInfo
				// can report type and free space.
				String sDrive = System.IO.Path.GetPathRoot(dlg.SelectedPath);
				DriveInfo drvSelected = new DriveInfo(sDrive);

				// Removable, network, optical and other non-fixed drives are refused before any
				// space check.
				if (System.IO.DriveType.Fixed != drvSelected.DriveType)
				{
					MessageBox.Show(m_Parent.GetLocalizedString("Msg_InstallLocationInvalid"), m_Parent.GetLocalizedString("Msg_unableToInstallGoPro"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
					return;
				}

				// The Studio folder currently held by the Wizard decides whether its space must
				// also fit on this drive.
				String sStudioDrive = System.IO.Path.GetPathRoot(m_Parent.StudioDestinationFolder);
				DriveInfo drvStudioSelected = new DriveInfo(sStudioDrive);

				// Check against available drive space
				long lBytesFreeDriveFreeSpace = drvSelected.TotalFreeSpace;
				// Roaming application data is per-user; its drive is compared too, and its minimum
				// is added when it matches.
				String sUserDataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
				String sUserDataDrive = System.IO.Path.GetPathRoot(sUserDataDir);
				DriveInfo drvUserData = new DriveInfo(sUserDataDrive);

				long lMinSpace = llMinimumSpaceForGDAInBytes;

				// Example: Gda, Studio and application data all on C: require 283115520 +
				// 167772160 + 838860800 = 1289748480 free bytes; Gda alone on D: needs 283115520.
				if (String.Equals(drvSelected.Name, drvStudioSelected.Name, StringComparison.OrdinalIgnoreCase))
					lMinSpace += llMinimumSpaceForStudioInBytes;

				if (String.Equals(drvSelected.Name, drvUserData.Name, StringComparison.OrdinalIgnoreCase))
                    lMinSpace += llMinimumSpaceForUserDataInBytes;

				// On too little space the folder is not taken and the previous choice stays.
				if (lBytesFreeDriveFreeSpace < lMinSpace)
				{
					MessageBox.Show(m_Parent.GetLocalizedString("Msg_notEnoughSpace"), m_Parent.GetLocalizedString("Msg_unableToInstallGoPro"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
					return;
				}
				
				m_Parent.GdaDestinationFolder = dlg.SelectedPath;
				textboxGdaDestinationFolder.Text = m_Parent.GdaDestinationFolder;
			}
			catch
			{ 
				// Any exception from the path or drive lookups lands here, so the folder is
				// rejected as invalid and the previous choice stays.
				MessageBox.Show(m_Parent.GetLocalizedString("Msg_InstallLocationInvalid"), m_Parent.GetLocalizedString("Msg_unableToInstallGoPro"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
			}
		}
		
		/// <summary>
		/// Mirror of the Gda browse handler with the roles swapped: Studio's own minimum is the
		/// base and Gda's is added when the Gda folder shares the drive.
		/// </summary>
		private void btnStudioBrowse_Click(object sender, RoutedEventArgs e)
		{
			// We will use the old 'windows forms' dialog as it has a safeguard check to disallow network drives.
			System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
			dlg.ShowNewFolderButton = true;
			if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;

			try
			{
				String sDrive = System.IO.Path.GetPathRoot(dlg.SelectedPath);
				DriveInfo drvSelected = new DriveInfo(sDrive);

				if (System.IO.DriveType.Fixed != drvSelected.DriveType)
				{
					MessageBox.Show(m_Parent.GetLocalizedString("Msg_InstallLocationInvalid"), m_Parent.GetLocalizedString("Msg_unableToInstallGoPro"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
					return;
				}

				String sGdaDrive = System.IO.Path.GetPathRoot(m_Parent.GdaDestinationFolder);
				DriveInfo drvGdaSelected = new DriveInfo(sGdaDrive);

				// Check against available drive space
				long lBytesFreeDriveFreeSpace = drvSelected.TotalFreeSpace;
				String sUserDataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
				String sUserDataDrive = System.IO.Path.GetPathRoot(sUserDataDir);
				DriveInfo drvUserData = new DriveInfo(sUserDataDrive);

				long lMinSpace = llMinimumSpaceForStudioInBytes;

				if (String.Equals(drvGdaSelected.Name, drvSelected.Name, StringComparison.OrdinalIgnoreCase))
					lMinSpace += llMinimumSpaceForGDAInBytes;

				if (String.Equals(drvSelected.Name, drvUserData.Name, StringComparison.OrdinalIgnoreCase))
                    lMinSpace += llMinimumSpaceForUserDataInBytes;
					
				if (lBytesFreeDriveFreeSpace < lMinSpace)
				{
					MessageBox.Show(m_Parent.GetLocalizedString("Msg_notEnoughSpace"), m_Parent.GetLocalizedString("Msg_unableToInstallGoPro"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
					return;
				}
				
				m_Parent.StudioDestinationFolder = dlg.SelectedPath;
				textboxStudioDestinationFolder.Text = m_Parent.StudioDestinationFolder;

			}
			catch
			{ 
				MessageBox.Show(m_Parent.GetLocalizedString("Msg_InstallLocationInvalid"), m_Parent.GetLocalizedString("Msg_unableToInstallGoPro"), MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
			}
		}
		/// <summary>
		/// Closing the window asks the same question as Cancel; answering No sets e.Cancel so the
		/// window stays open.
		/// </summary>
		void Window_Closing(object sender, CancelEventArgs e)
		{
			MessageBoxResult boxResult = MessageBox.Show(m_Parent.GetLocalizedString("Msg_confirmInstallCancel"), m_Parent.GetLocalizedString("Msg_goproInstall"), MessageBoxButton.YesNo);

			if (MessageBoxResult.Yes == boxResult)
			{
				m_Parent.WizardState = Wizard.State.eStateUserCancelled;
				this.Hide();
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Typed edits reach the Wizard directly, without the drive-type and space checks the
		/// browse handlers apply.
		/// </summary>
		private void textboxGdaDestinationFolder_TextChanged(object sender, TextChangedEventArgs e)
		{
			m_Parent.GdaDestinationFolder = textboxGdaDestinationFolder.Text;
		}
		
		private void textboxStudioDestinationFolder_TextChanged(object sender, TextChangedEventArgs e)
		{
			m_Parent.StudioDestinationFolder = textboxStudioDestinationFolder.Text;
		}
	}
}
