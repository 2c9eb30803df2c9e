/*
 * Builds a fixed-size modal dialog in code with a frame-rate spinner (1 to 30) and a folder box
 * that starts at the user's Documents folder. The caller reads FrameRate and SaveDir after
 * ShowDialog returns OK. The folder can be typed or picked with the browse button, and OK closes
 * the dialog only when the typed folder exists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace InstantPlay
{
    /// <summary>
    /// Asks for the AVI export's frame rate and the folder the file is written to. OK is only
    /// taken with an existing folder.
    /// </summary>
    public class AviSetupForm : Form
    {
        private NumericUpDown nudFrameRate;
        private TextBox tbSaveDir;
        private Button btnBrowse;
        private Button btnOK;
        private Button btnCancel;

        public AviSetupForm()
        {
            this.Text = "AVI";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 110);

            Label lbRate = new Label { Text = "Frame rate :", AutoSize = true, Location = new Point(10, 14) };
            // The spinner's Minimum and Maximum, 1 and 30, are also the range the FrameRate setter
            // clamps to.
            nudFrameRate = new NumericUpDown { Minimum = 1, Maximum = 30, Value = 1, Location = new Point(100, 10), Width = 60 };
            Label lbDir = new Label { Text = "Folder :", AutoSize = true, Location = new Point(10, 46) };
            tbSaveDir = new TextBox { Location = new Point(100, 42), Width = 200, Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) };
            btnBrowse = new Button { Text = "...", Location = new Point(306, 41), Width = 44 };
            btnOK = new Button { Text = "OK", Location = new Point(190, 76), Width = 75 };
            // Cancel needs no click handler: its DialogResult closes the modal dialog by itself.
            btnCancel = new Button { Text = "Cancel", Location = new Point(275, 76), Width = 75, DialogResult = DialogResult.Cancel };
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            btnOK.Click += new EventHandler(btnOK_Click);
            // Pressing Enter runs btnOK_Click, so it gets the same folder check as clicking OK.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lbRate, nudFrameRate, lbDir, tbSaveDir, btnBrowse, btnOK, btnCancel });
        }

        public int FrameRate
        {
            get { return (int)nudFrameRate.Value; }
            // Clamps the value instead of letting NumericUpDown reject it, so 45 becomes 30 and 0
            // becomes 1.
            set { nudFrameRate.Value = Math.Max(nudFrameRate.Minimum, Math.Min(nudFrameRate.Maximum, value)); }
        }

        public string SaveDir
        {
            // Returns the text as typed, which is only checked for existence when OK is pressed.
            get { return tbSaveDir.Text; }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // The browser opens at the folder currently typed, and cancelling it leaves the
                // text unchanged.
                dlg.SelectedPath = tbSaveDir.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    tbSaveDir.Text = dlg.SelectedPath;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If the folder is missing, DialogResult stays unset, so the dialog stays open and
            // shows no message.
            if (!Directory.Exists(tbSaveDir.Text))
                return;
            this.DialogResult = DialogResult.OK;
        }
    }
}
