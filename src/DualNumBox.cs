using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// Asks for the ON and the OFF time of a relay, each with its unit.
    /// </summary>
    public class DualNumBox : Form
    {
        private NumericUpDown onNum;
        private NumericUpDown offNum;
        private ComboBox onUnits;
        private ComboBox offUnits;

        public DualNumBox(string caption, int on, string onUnit, int off, string offUnit)
        {
            Text = caption;
            Controls.Add(new Label() { Text = "ON", Left = 20, Top = 23, Width = 40 });
            onNum = new NumericUpDown() { Left = 60, Top = 20, Width = 160, Maximum = int.MaxValue, Value = on };
            Controls.Add(onNum);
            onUnits = Numbox.AddUnits(this, 240, 20, onUnit);
            Controls.Add(new Label() { Text = "OFF", Left = 20, Top = 63, Width = 40 });
            offNum = new NumericUpDown() { Left = 60, Top = 60, Width = 160, Maximum = int.MaxValue, Value = off };
            Controls.Add(offNum);
            offUnits = Numbox.AddUnits(this, 240, 60, offUnit);
            InputDialog.AddButtons(this, 100);
        }

        public int ValueOn()
        {
            return (int)onNum.Value;
        }

        public string UnitOn()
        {
            return (string)onUnits.SelectedItem;
        }

        public int ValueOff()
        {
            return (int)offNum.Value;
        }

        public string UnitOff()
        {
            return (string)offUnits.SelectedItem;
        }
    }
}
