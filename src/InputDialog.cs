using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// Lets the user pick one item of a list. InputID is the zero-based index of the chosen
    /// item, or -1 when the list is empty, and InputItem is its text.
    /// </summary>
    public class InputDialog : Form
    {
        private ComboBox list;

        public InputDialog(string caption, string[] items)
        {
            Text = caption;
            list = new ComboBox() { Left = 20, Top = 20, Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
            if (items != null)
            {
                list.Items.AddRange(items);
            }
            if (list.Items.Count > 0)
            {
                list.SelectedIndex = 0;
            }
            Controls.Add(list);
            AddButtons(this, 60);
        }

        public int InputID
        {
            get { return list.SelectedIndex; }
        }

        public string InputItem
        {
            get { return (string)list.SelectedItem; }
        }

        /// <summary>
        /// Adds OK and Cancel at the given height and makes the form a fixed dialog that holds
        /// them.
        /// </summary>
        internal static void AddButtons(Form dialog, int top)
        {
            Button confirmation = new Button() { Text = "OK", Left = 140, Top = top, Width = 80, DialogResult = DialogResult.OK };
            Button cancel = new Button() { Text = "Anuluj", Left = 240, Top = top, Width = 80, DialogResult = DialogResult.Cancel };
            dialog.Controls.Add(confirmation);
            dialog.Controls.Add(cancel);
            dialog.AcceptButton = confirmation;
            dialog.CancelButton = cancel;
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.MaximizeBox = false;
            dialog.MinimizeBox = false;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.ClientSize = new Size(340, top + 40);
        }
    }
}
