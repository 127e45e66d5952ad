/*
 * Shows the license text as a wizard step and records the user's choice on the shared Wizard. Each
 * button handler sets the parent's WizardState to the previous, next or cancelled step, then hides
 * the window instead of closing it. The RTF license is loaded once, in the constructor, from the
 * parent's EulaPath. Hyperlinks inside the license are opened through the shell.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.IO;
using System.Diagnostics;



using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;


namespace CustomBA
{
    /// <summary>
    /// Interaction logic for euladlg.xaml
    /// </summary>
    public partial class EulaDlg : Window
    {
        /// <summary>
        /// The owning wizard, whose WizardState every button and close handler writes.
        /// </summary>
        Wizard m_Parent; 

        public EulaDlg(Wizard parent)
        {
            InitializeComponent();

            m_Parent = parent;
            // The state is set to the EULA step during construction, so it names this page before
            // any button is clicked.
            parent.WizardState = Wizard.State.eStateEula;

            if (File.Exists(m_Parent.EulaPath))
            {
                try
                {
                    // The range spans the whole document, so Load replaces its content instead of
                    // inserting into it.
                    TextRange start = new TextRange(rtbEulaText.Document.ContentStart, rtbEulaText.Document.ContentEnd);
                    using (FileStream file = new FileStream(m_Parent.EulaPath, FileMode.Open, FileAccess.Read))
                    {
                        // The stream is parsed as RTF, and a malformed file throws here into the
                        // catch below; the using block has already released the file by then.
                        start.Load(file, DataFormats.Rtf);
                    }
                }
                catch
                {
                    // An unreadable license can not be accepted
                    checkboxAccepted.IsEnabled = false;
                }
            }
        }

        private void RichTextFile_Click(object sender, RoutedEventArgs e)
        {
            // Clicks that bubble up from anything other than a Hyperlink are ignored.
            Hyperlink hp = e.OriginalSource as Hyperlink;
            if (hp != null)
            {
                Process.Start(hp.NavigateUri.ToString());
            }
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            m_Parent.WizardState = Wizard.State.eStateWelcome;
            this.Hide();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            m_Parent.WizardState = Wizard.State.eStateInstallLocation;
            // Hide does not raise Closing, so moving on skips the cancel confirmation.
            this.Hide();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult Result = MessageBox.Show(m_Parent.GetLocalizedString("Msg_confirmInstallCancel"), m_Parent.GetLocalizedString("Msg_goproInstall"), MessageBoxButton.YesNo);

            if ( MessageBoxResult.Yes == Result )
            {
                m_Parent.WizardState = Wizard.State.eStateUserCancelled;
                this.Hide();
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, and Value expects a two-state checkbox; Next tracks the tick
            // on every click.
            btnNext.IsEnabled = checkboxAccepted.IsChecked.Value;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing from the title bar asks the same question as the Cancel button.
            MessageBoxResult Result = MessageBox.Show(m_Parent.GetLocalizedString("Msg_confirmInstallCancel"), m_Parent.GetLocalizedString("Msg_goproInstall"), MessageBoxButton.YesNo);

            if (MessageBoxResult.Yes == Result)
            {
                m_Parent.WizardState = Wizard.State.eStateUserCancelled;
                this.Hide();
            }
            else
            {
                // Answering No cancels the close, so the window and the wizard state stay as they
                // were.
                e.Cancel = true;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {

            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops further handling of the navigation request after the
            // URI has been started.
            e.Handled = true;
        }
    }
}
