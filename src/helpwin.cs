using System.Collections.Generic;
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

        // Block kinds whose picture stands under another name in the resources.
        private static readonly Dictionary<string, string> pictures = new Dictionary<string, string>()
        {
            { "bi", "ix" }, { "oi", "ox" }, { "tk", "tkx" }, { "ai", "aix" }, { "hv", "hx" }, { "tv", "tx" },
            { "tvc", "voc" }, { "const", "_const" }, { "shtup", "shtup64" }, { "shtdwn", "shtdwn64" }, { "setr", "rs" },
            { "asyncp", "async" }, { "cntup", "cntrup" }, { "seto", "_out" }, { "armf", "arm" }, { "shutter", "roleta" }
        };

        public helpwin()
        {
            Text = "Pomoc";
            ClientSize = new Size(400, 300);
            Controls.Add(picture);
        }

        /// <summary>
        /// Shows the picture of that block kind; false when there is none.
        /// </summary>
        public bool SetPicName(string name)
        {
            string picname;
            Image image = Properties.Resources.ResourceManager.GetObject(pictures.TryGetValue(name, out picname) ? picname : name) as Image;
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
