/*
 * Small dialog helpers built on DialogForm and UIService, captioned with ApplicationName.
 */
using Daldevel.RemoteDesktopManager.Kernel;
using System.Drawing;
using System.Windows.Forms;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class UIManager
    {
        public static DialogResult ShowYesNoCancelMessage(Image image, string message, string yesText, string noText)
        {
            var picture = new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.AutoSize };
            // A width limit of 400 with height 0 wraps long messages at 400 pixels while the
            // height grows freely.
            var label = new Label { Text = message, AutoSize = true, MaximumSize = new Size(400, 0) };
            // Yes comes first so Enter answers Yes; Escape and closing the window both give
            // Cancel.
            using (var dialog = new DialogForm(ApplicationManager.ApplicationName, new Control[] { picture, label }, (yesText, DialogResult.Yes), (noText, DialogResult.No), ("Cancel", DialogResult.Cancel)))
            {
                return dialog.ShowDialog();
            }
        }

        public static void ShowErrorMessage(string message)
        {
            // Shows the same plain OK dialog as UIService.ShowMessage.
            UIService.ShowMessage(message);
        }
    }
}
