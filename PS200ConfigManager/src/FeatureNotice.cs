using System;
using System.Drawing;
using System.Windows.Forms;

namespace PS200ConfigManager
{
    /// <summary>
    /// The notice shown while a configuration is written: a label and an OK button that closes it.
    /// </summary>
    public class FeatureNotice : Form
    {
        public FeatureNotice()
        {
            Label lblNotice = new Label();
            lblNotice.Location = new Point(16, 16);
            lblNotice.Size = new Size(252, 56);
            lblNotice.Text = "The configuration is now written to the instrument. Press OK to continue.";
            Button btnOK = new Button();
            btnOK.Location = new Point(104, 80);
            btnOK.Size = new Size(75, 25);
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            Controls.Add(lblNotice);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
            ClientSize = new Size(284, 120);
            Font = new Font("Arial", 8.25F);
            Text = "Feature Notice";
        }
    }
}
