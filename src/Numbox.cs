using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// Asks for a number and, unless unit is "", its time unit. value and Value() are the number;
    /// Unit() is the chosen unit, or "".
    /// </summary>
    public class Numbox : Form
    {
        private NumericUpDown num;
        private ComboBox units;

        public Numbox(string caption, int value, string unit)
        {
            Text = caption;
            num = new NumericUpDown() { Left = 20, Top = 20, Width = 200, Maximum = int.MaxValue, Value = value };
            Controls.Add(num);
            units = AddUnits(this, 240, 20, unit);
            InputDialog.AddButtons(this, 60);
        }

        public int value
        {
            get { return (int)num.Value; }
        }

        public int Value()
        {
            return value;
        }

        public string Unit()
        {
            return units == null ? "" : (string)units.SelectedItem;
        }

        /// <summary>
        /// Adds a choice of the units GenerateCode knows, starting at unit; for unit "" it adds
        /// nothing and returns null.
        /// </summary>
        internal static ComboBox AddUnits(Form dialog, int left, int top, string unit)
        {
            if (unit == "")
            {
                return null;
            }
            ComboBox units = new ComboBox() { Left = left, Top = top, Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
            units.Items.AddRange(new string[] { "ms", "s", "m", "h" });
            units.SelectedItem = unit;
            dialog.Controls.Add(units);
            return units;
        }
    }
}
