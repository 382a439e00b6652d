using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// Asks for the number of a constant block; value is that number.
    /// </summary>
    public class constantDialog : Form
    {
        private NumericUpDown num;

        public constantDialog()
        {
            Text = "Podaj wartość stałej";
            num = new NumericUpDown() { Left = 20, Top = 20, Width = 300, Minimum = int.MinValue, Maximum = int.MaxValue };
            Controls.Add(num);
            InputDialog.AddButtons(this, 60);
        }

        public int value
        {
            get { return (int)num.Value; }
        }
    }
}
