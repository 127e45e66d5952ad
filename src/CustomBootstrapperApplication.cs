/*
 * Registers this class with the Burn engine and drives a detect, plan and apply sequence. Run
 * builds the Wizard, records the UI dispatcher, starts detection, then blocks in Dispatcher.Run
 * until Quit shuts the dispatcher down. Engine callbacks update m_eInstallationState and post UI
 * work to that dispatcher with BeginInvoke. StartWizard chooses between stopping for a newer
 * version, confirming an uninstall, or running the Wizard's install pages. Plan records the chosen
 * action so the plan and apply callbacks know whether they are finishing an install or an
 * uninstall.
 */
[assembly: Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication(typeof(CustomBA.CustomBootstrapperApplication))]

namespace CustomBA
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Interop;
	using System.Windows.Threading;
	using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

	// The class that Burn creates and runs: it detects, plans and applies the bundle and shows the Wizard's dialogs
	public class CustomBootstrapperApplication : BootstrapperApplication
	{
		private Wizard				m_Wizard;
		private Dispatcher			m_Dispatcher;
		private ProgressDlg			m_dlgProgress;
		private InstallationState	m_eInstallationState;
		private LaunchAction		m_ePlannedAction;
		private int					m_iFinalStatus;

		protected override void Run()
		{
			this.m_Wizard = new Wizard();
			this.m_Wizard.BundleVersion = this.Engine.VersionVariables["WixBundleVersion"].ToString();
			this.m_Wizard.EulaPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Eula.rtf");
			// Captured on the thread that runs Run, so engine callbacks can later post dialog work
			// back to it.
			this.m_Dispatcher = Dispatcher.CurrentDispatcher;

			// Set before Detect so OnDetectComplete can tell whether OnDetectRelatedBundle has
			// already marked a newer bundle.
			this.m_eInstallationState = InstallationState.Initializing;
			this.Engine.Detect();

			// Blocks until Quit calls InvokeShutdown; m_iFinalStatus is set by then and becomes
			// the engine's exit status.
			Dispatcher.Run();
			this.Engine.Quit(this.m_iFinalStatus);
		}

		protected override void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args)
		{
			if (args.Operation == RelatedOperation.Downgrade)
			{
				this.m_eInstallationState = InstallationState.DetectedNewer;
			}
		}

		protected override void OnDetectComplete(DetectCompleteEventArgs args)
		{
			if (this.m_eInstallationState == InstallationState.Initializing)
			{
				// Only replaces Initializing, so a DetectedNewer set earlier survives.
				this.m_eInstallationState = (this.Engine.NumericVariables["WixBundleInstalled"] != 0) ? InstallationState.DetectedPresent : InstallationState.DetectedAbsent;
			}

			// Posted to the dispatcher because StartWizard shows dialogs and this callback is not
			// guaranteed to run on that thread.
			this.m_Dispatcher.BeginInvoke(new Action(this.StartWizard));
		}

		private void StartWizard()
		{
			// Checked first, so a newer bundle ends the run with status 0 even when the command
			// asks for uninstall.
			if (this.m_eInstallationState == InstallationState.DetectedNewer)
			{
				MessageBox.Show(this.m_Wizard.GetLocalizedString("Msg_newerVersionInstalled"));
				this.Quit(0);
			}
			else if (this.Command.Action == LaunchAction.Uninstall || this.m_eInstallationState == InstallationState.DetectedPresent)
			{
				// An installed bundle leads to this prompt even without an uninstall command;
				// answering No quits with status 0.
				MessageBoxResult boxResult = MessageBox.Show(this.m_Wizard.GetLocalizedString("Msg_confirmUninstall"), this.m_Wizard.GetLocalizedString("Msg_goproUninstall"), MessageBoxButton.YesNo);

				if (MessageBoxResult.Yes == boxResult)
				{
					this.Plan(LaunchAction.Uninstall);
				}
				else
				{
					this.Quit(0);
				}
			}
			else
			{
				this.m_Wizard.PrepareInstall();

				// Any wizard state other than ready to install, such as a cancelled wizard, quits
				// with status 0.
				if (this.m_Wizard.WizardState == Wizard.State.eStateReadyToInstall)
				{
					// Set before planning so the packages receive the folders chosen in the
					// wizard.
					this.Engine.StringVariables["GdaInstallFolder"] = this.m_Wizard.GdaDestinationFolder;
					this.Engine.StringVariables["StudioInstallFolder"] = this.m_Wizard.StudioDestinationFolder;
					this.Plan(LaunchAction.Install);
				}
				else
				{
					this.Quit(0);
				}
			}
		}

		private void Plan(LaunchAction eAction)
		{
			// Stored before Engine.Plan because OnPlanComplete and OnApplyComplete read it.
			this.m_ePlannedAction = eAction;
			this.Engine.Plan(eAction);
		}

		protected override void OnPlanComplete(PlanCompleteEventArgs args)
		{
			this.m_Dispatcher.BeginInvoke(new Action(() =>
			{
				if (Hresult.Succeeded(args.Status))
				{
					// The dialog must exist before Apply, since the progress callbacks write to
					// it.
					this.m_dlgProgress = new ProgressDlg(this.m_Wizard);
					this.m_dlgProgress.IsUninstall = (this.m_ePlannedAction == LaunchAction.Uninstall);
					this.m_dlgProgress.Show();

					this.m_eInstallationState = InstallationState.Applying;
					// The progress dialog's window handle is passed to the engine as the parent
					// window.
					this.Engine.Apply(new WindowInteropHelper(this.m_dlgProgress).Handle);
				}
				else
				{
					// A failed plan skips the progress dialog and its status becomes the exit
					// code.
					this.Quit(args.Status);
				}
			}));
		}

		protected override void OnCacheAcquireBegin(CacheAcquireBeginEventArgs args)
		{
			this.ShowMessage("Msg_acquiringCache");
		}

		protected override void OnCacheAcquireProgress(CacheAcquireProgressEventArgs args)
		{
			args.Result = this.ReportProgress(args.OverallPercentage, args.Result);
		}

		protected override void OnExecuteProgress(ExecuteProgressEventArgs args)
		{
			args.Result = this.ReportProgress(args.OverallPercentage, args.Result);
		}

		protected override void OnExecutePackageComplete(ExecutePackageCompleteEventArgs args)
		{
			this.ShowMessage("Msg_configuredPackage");
		}

		// Engine callbacks come on the engine's thread: PercentDone and UserCancelled may be used from there
		private Result ReportProgress(int iOverallPercentage, Result eResult)
		{
			this.m_dlgProgress.PercentDone = iOverallPercentage;
			// For example, a cancel click at 40% returns Cancel in place of the engine's result.
			return this.m_dlgProgress.UserCancelled ? Result.Cancel : eResult;
		}

		private void ShowMessage(string sKey)
		{
			this.m_Dispatcher.BeginInvoke(new Action(() => this.m_dlgProgress.Message = this.m_Wizard.GetLocalizedString(sKey)));
		}

		protected override void OnApplyComplete(ApplyCompleteEventArgs args)
		{
			bool bSuccess = Hresult.Succeeded(args.Status);
			// Set on the callback's thread before the UI work is posted.
			this.m_eInstallationState = bSuccess ? InstallationState.Applied : InstallationState.Failed;

			this.m_Dispatcher.BeginInvoke(new Action(() =>
			{
				// The progress dialog refuses to close, it is hidden instead
				this.m_dlgProgress.Hide();

				if (this.m_ePlannedAction == LaunchAction.Install)
				{
					this.m_Wizard.InstallComplete(bSuccess);

					// Launches only after a successful install, when the user asked for it and
					// LaunchTarget is defined; FormatString expands any variable references in it.
					if (bSuccess && this.m_Wizard.LaunchGda && this.Engine.StringVariables.Contains("LaunchTarget"))
					{
						Process.Start(this.Engine.FormatString(this.Engine.StringVariables["LaunchTarget"]));
					}
				}
				else
				{
					MessageBox.Show(this.m_Wizard.GetLocalizedString(bSuccess ? "Msg_uninstallSuccess" : "Msg_unistallFailed"));
				}

				this.Quit(args.Status);
			}));
		}

		private void Quit(int iStatus)
		{
			// Stored before shutdown because Run reads it once Dispatcher.Run returns.
			this.m_iFinalStatus = iStatus;
			this.m_Dispatcher.InvokeShutdown();
		}
	}
}
