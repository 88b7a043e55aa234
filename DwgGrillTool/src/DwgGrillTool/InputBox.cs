/*
 * Builds a fixed-size dialog centred on its parent, with a label, a text box filled with the
 * default text, and two buttons whose DialogResult values end ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DwgGrillTool
{
    /// <summary>
    /// A modal text prompt; returns the typed text, or an empty string when it is cancelled.
    /// </summary>
    public class InputBox
    {
        public static string ShowInputBox(string prompt, string defaultText)
        {
            using (Form form = new Form())
            {
                Label label = new Label() { Text = prompt, Location = new Point(12, 12), AutoSize = true };
                TextBox textBox = new TextBox() { Text = defaultText, Location = new Point(12, 36), Width = 260 };
                Button ok = new Button() { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(116, 70) };
                Button cancel = new Button() { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(197, 70) };
                form.Text = "利驰CAD扒图";
                form.ClientSize = new Size(284, 105);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
                // Enter ends the dialog with OK and Escape with Cancel, so cancelling by Escape or
                // by the close box also gives the empty string.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? textBox.Text : "";
            }
        }
    }
}
