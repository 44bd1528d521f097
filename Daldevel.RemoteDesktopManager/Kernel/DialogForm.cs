/*
 * Builds the whole form in its constructor: an auto-sized top-down panel holding the caller's
 * controls, then a row of buttons, each closing the form with its paired DialogResult. Callers
 * show it with ShowDialog inside using and read their own controls after it returns.
 */
using System.Linq;
using System.Windows.Forms;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// A plain modal dialog: the given controls above a row of buttons.
    /// </summary>
    internal class DialogForm : Form
    {
        public DialogForm(string title, Control[] controls, params (string Text, DialogResult Result)[] buttons)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
            layout.Controls.AddRange(controls);

            var buttonRow = new FlowLayoutPanel { AutoSize = true };
            // A button with a DialogResult closes a modal form with that value when clicked, so no
            // click handlers are needed.
            buttonRow.Controls.AddRange(buttons.Select(b => new Button { Text = b.Text, DialogResult = b.Result, AutoSize = true }).ToArray());
            layout.Controls.Add(buttonRow);
            Controls.Add(layout);

            var buttonControls = buttonRow.Controls.OfType<Button>().ToArray();
            // Enter presses the first button, so at least one button is required; with none,
            // indexing [0] throws.
            AcceptButton = buttonControls[0];
            // Escape presses the first Cancel button; with none, as in ShowMessage, Escape does
            // nothing.
            CancelButton = buttonControls.FirstOrDefault(b => b.DialogResult == DialogResult.Cancel);
        }
    }
}
