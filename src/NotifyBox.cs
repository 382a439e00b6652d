using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// Asks for the text of a message and, when withAddresses is true, its recipients. message
    /// starts as text.
    /// </summary>
    public class NotifyBox : Form
    {
        private TextBox messageBox;
        private TextBox addressBox;

        public NotifyBox(string caption, string text, bool withAddresses)
        {
            Text = caption;
            Controls.Add(new Label() { Text = "Treść:", Left = 20, Top = 15, Width = 300 });
            messageBox = new TextBox() { Left = 20, Top = 40, Width = 300, Text = text };
            Controls.Add(messageBox);
            if (withAddresses)
            {
                Controls.Add(new Label() { Text = "Odbiorcy:", Left = 20, Top = 75, Width = 300 });
                addressBox = new TextBox() { Left = 20, Top = 100, Width = 300 };
                Controls.Add(addressBox);
            }
            InputDialog.AddButtons(this, withAddresses ? 140 : 80);
        }

        public string message
        {
            get { return messageBox.Text; }
        }

        /// <summary>
        /// EditNode appends this right after the message, so the recipients start a field of
        /// their own and the message stays field 2 of the tag.
        /// </summary>
        public string addresses
        {
            get { return addressBox == null || addressBox.Text == "" ? "" : ";" + addressBox.Text; }
        }
    }
}
