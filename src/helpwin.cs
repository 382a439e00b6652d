using System.Drawing;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// The help window of the help mode: it shows the picture of a block.
    /// </summary>
    public class helpwin : Form
    {
        private PictureBox picture = new PictureBox() { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        public helpwin()
        {
            Text = "Pomoc";
            ClientSize = new Size(400, 300);
            Controls.Add(picture);
        }

        /// <summary>
        /// Shows the program's resource image of that name; false when there is none.
        /// </summary>
        public bool SetPicName(string name)
        {
            Image image = Properties.Resources.ResourceManager.GetObject(name) as Image;
            if (image == null)
            {
                return false;
            }
            picture.Image = image;
            return true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // MainForm shows this window again in help mode, so closing it only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
