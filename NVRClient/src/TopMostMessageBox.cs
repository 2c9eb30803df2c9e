/*
 * Shows a standard message box above all other windows by giving it a tiny topmost owner form; the
 * shorter overloads pass an empty title and an OK button.
 */
namespace NVRClient {
    using System.Windows.Forms;
    using System.Drawing;

    public static class TopMostMessageBox {
        public static DialogResult Show(string message) {
            return TopMostMessageBox.Show(message, string.Empty, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string message, string title) {
            return TopMostMessageBox.Show(message, title, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string message, string title, MessageBoxButtons buttons) {
            // A 1x1 borderless form at the screen origin with 10% opacity is barely visible.
            Form topmostForm = new Form {
                Size = new Size(1, 1), 
                StartPosition = FormStartPosition.Manual, 
                FormBorderStyle = FormBorderStyle.None, 
                Location = new Point(0, 0), 
                Opacity = .1d
            };

            topmostForm.Show();
            topmostForm.Focus();
            topmostForm.BringToFront();
            topmostForm.TopMost = true;

            DialogResult result = MessageBox.Show(topmostForm, message, title, buttons);
            // MessageBox.Show blocks until the dialog closes, so the owner form is disposed only
            // afterwards.
            topmostForm.Dispose();

            return result;
        }
    }
}
