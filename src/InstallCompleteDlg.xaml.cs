/*
 * Closing page of the wizard: construction marks the shared Wizard as done and defaults LaunchGda
 * to true, the checkbox can clear it, and Finish or close only hides the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomBA
{
	

	/// <summary>
	/// Interaction logic for InstallCompleteDlg.xaml
	/// </summary>
	public partial class InstallCompleteDlg : Window
	{

		Wizard m_Parent;

		public InstallCompleteDlg(Wizard parent, bool bSuccess)
		{
			InitializeComponent();
			m_Parent = parent;
			m_Parent.WizardState = Wizard.State.eStateDone;
			m_Parent.LaunchGda = true;
			// Only the failure text has its #VERSION# placeholder filled from BundleVersion.
			if (!bSuccess)
			{
				textblockHeader2.Text = textblockHeader2.Text.Replace("#VERSION#", m_Parent.BundleVersion);
			}
		}

		void btnFinish_Click(object sender, RoutedEventArgs e)
		{
			this.Hide();
		}

		void Window_Closed(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			m_Parent.LaunchGda = checkboxLaunchGda.IsChecked.Value;
		}
	}
}
