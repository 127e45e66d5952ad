/*
 * Shows install or uninstall progress through properties set by its owner, and marks the Wizard as
 * installing on construction. Cancel requests only set UserCancelled and disable the window, so
 * the owner has to poll that flag; user attempts to close the window are always refused.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace CustomBA
{
	/// <summary>
	/// Interaction logic for ProgressDlg.xaml
	/// </summary>
	public partial class ProgressDlg : Window
	{

        Wizard m_Parent;
		int m_iPercentDone;
		string m_sCurrentMessage;
		bool m_bIsUninstall;
		bool m_bCancel;


		public ProgressDlg(Wizard parent)
		{
			InitializeComponent();
			m_Parent = parent;
			m_Parent.WizardState = Wizard.State.eStateInstalling;
		}

		public int PercentDone
		{
			get
			{
				return m_iPercentDone;
			}
			set
			{
				// Queued to the UI thread so any thread may set it; the getter may return the old
				// value until the queued update runs.
				this.Dispatcher.BeginInvoke(new Action(() =>
				{
					if (m_iPercentDone != value)
					{
						m_iPercentDone = value;
						ctrlProgressBar.Value = value;
					}
				}));
			}
		}

		/// <summary>
		/// Heading, Message and IsUninstall touch controls directly, so they must be set on the UI
		/// thread.
		/// </summary>
		public string Heading
		{
			set { textblockHeader1.Text = value; }
		}

		public string Message
		{
			get { return m_sCurrentMessage; }
			set
			{
				m_sCurrentMessage = value;
				textblockMessage.Text = value;
				textblockMessage.Visibility = Visibility.Visible;
			}
		}

		public bool IsUninstall
		{
			get
			{
				return m_bIsUninstall;
			}
			set
			{
				m_bIsUninstall = value;
				// Uninstall hides Cancel, and Window_Closing then ignores close requests entirely.
				if (m_bIsUninstall)
				{
					btnCancel.Visibility = Visibility.Hidden;
					textblockHeader1.Text = "UNINSTALLING...";
					textblockHeader2.Text = m_Parent.GetLocalizedString("ProgressDlg_captionUnInstall");
				}
				else
				{
					btnCancel.Visibility = Visibility.Visible;
					textblockHeader1.Text = "INSTALLING...";
					textblockHeader2.Text = m_Parent.GetLocalizedString("ProgressDlg_captionInstall");
				}
			}
		}

		public bool UserCancelled
		{
			get { return m_bCancel; }
			set
			{
				m_bCancel = value;
				this.IsEnabled = !value;
			}
		}

		void Window_Closing(object sender, CancelEventArgs e)
		{
			// Closing is always refused; during install it counts as a cancel, the same as the
			// Cancel button.
			e.Cancel = true;

			if (!m_bIsUninstall)
			{
				m_bCancel = true;
				this.IsEnabled = false;
			}
		}


		void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			m_bCancel = true;
			this.IsEnabled = false;
		}
	}
}
