/*
 * Shows the first wizard step. Constructing the window sets the shared Wizard's WizardState to the
 * welcome step. Each handler then either moves on to the EULA step or, after a yes/no
 * confirmation, marks the install as cancelled, and in both cases hides the window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;


namespace CustomBA
{
    public partial class WelcomeDlg : Window
    {

        Wizard m_Parent; 

        public WelcomeDlg(Wizard parent)
        {
            InitializeComponent();

            m_Parent = parent;
            m_Parent.WizardState = Wizard.State.eStateWelcome;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            m_Parent.WizardState = Wizard.State.eStateEula;
            // Hiding instead of closing means the Closing handler's confirmation is not shown.
            this.Hide();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult Result = MessageBox.Show(m_Parent.GetLocalizedString("Msg_confirmInstallCancel"), m_Parent.GetLocalizedString("Msg_goproInstall"), MessageBoxButton.YesNo);

            // Only Yes records the cancellation; No leaves both the state and the window
            // unchanged.
            if (MessageBoxResult.Yes == Result)
            {
                m_Parent.WizardState = Wizard.State.eStateUserCancelled;
                this.Hide();
            }
        }


        private void Window_Closing(object sender, CancelEventArgs e)
        {
            MessageBoxResult Result = MessageBox.Show(m_Parent.GetLocalizedString("Msg_confirmInstallCancel"), m_Parent.GetLocalizedString("Msg_goproInstall"), MessageBoxButton.YesNo);

            if (MessageBoxResult.Yes == Result)
            {
                m_Parent.WizardState = Wizard.State.eStateUserCancelled;
                this.Hide();
            }
            else
            {
                // Answering No cancels the close, so the window stays open on the welcome step.
                e.Cancel = true;
            }
        }
    }
}
