/*
 * Lets the user register the copy. The constructor fills the window's title, version and
 * description from the Strings resources. The Register handler first checks that all three fields
 * are filled, then asks ZendatraReg.Authorize to accept them. Only after that does it write them
 * into the user-scoped Settings and save. A failed check returns early, so settings saved by an
 * earlier registration stay as they were.
 */
using System;
using System.Windows.Forms;

using iBrainer.Properties;

namespace iBrainer
{
    /// <summary>
    /// Shows the program and registers it with a name, an e-mail and a serial.
    /// </summary>
    public partial class frmAbout : Form
    {
        public frmAbout()
        {
            this.InitializeComponent();
            this.Text = Strings.About;
            // Application.ProductVersion is placed into the Strings.Version format text.
            this.lblVersion.Text = string.Format(Strings.Version, Application.ProductVersion);
            this.lblDescription.Text = Strings.Description;
        }

        /// <summary>
        /// Handles 'Register' button click event
        /// </summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            // Any empty field stops here before Authorize is asked. Text made only of spaces is
            // not empty and passes this check.
            if (string.IsNullOrEmpty(this.txtName.Text) ||
                string.IsNullOrEmpty(this.txtEMail.Text) ||
                string.IsNullOrEmpty(this.txtSerial.Text))
            {
                MessageBox.Show(Strings.RegFields, "iBrainer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (!ZendatraReg.Authorize(this.txtName.Text, this.txtEMail.Text, this.txtSerial.Text))
            {
                MessageBox.Show(Strings.BadRegister, "iBrainer", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // These are reached only when Authorize returned true. Save writes them to the user's
            // settings file, so the next start sees them.
            Settings.Default.Name = this.txtName.Text;
            Settings.Default.EMail = this.txtEMail.Text;
            Settings.Default.Serial = this.txtSerial.Text;
            Settings.Default.Save();
            MessageBox.Show(Strings.Thanks, "iBrainer", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
