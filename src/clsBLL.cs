/*
 * Provides static helpers for a diagram of logic and control blocks that are named by short type
 * strings. ShowDialog builds a modal integer prompt on each call and writes the confirmed number
 * back through its ref parameter. CreatePattern turns a type string into an AnchorPattern of input
 * and output points, and returns null for strings it does not know. IsBoxProperlyLinked checks a
 * block's incoming and outgoing link counts against a rule for the same type strings and returns
 * false for unknown ones. A new block type therefore needs a case in both switches. The methods
 * share no state.
 */
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    public class clsBLL
    {
		#region Controller
		/// <summary>
		/// Returns the dialog's result so the caller can tell a confirmed value from a cancel. val
		/// is written only when the result is OK, so on Cancel it keeps the caller's value.
		/// </summary>
		public static DialogResult ShowDialog(ref int val, string text, string caption)
		{
			Form prompt = new Form();
			prompt.Width = 500;
			prompt.Height = 200;
			prompt.Text = caption;
			Label textLabel = new Label() { Left = 50, Top = 20, Text = text };
			NumericUpDown num = new NumericUpDown() { Left = 50, Top = 50, Width = 400, Minimum = int.MinValue, Maximum = int.MaxValue };
			// Because each button has a DialogResult, a click makes ShowDialog return that value.
			// The Click handlers below also close the form. Closing the window from its title bar
			// returns Cancel, which leaves val unchanged.
			Button confirmation = new Button() { Text = "Ok", Left = 350, Width = 100, Top = 70, DialogResult = DialogResult.OK };
			Button cancel = new Button() { Text = "Cancel", Top = 70, Left = 200, Width = 100, DialogResult = DialogResult.Cancel };
			cancel.Click += (sender, e) => { prompt.Close(); };
			confirmation.Click += (sender, e) => { prompt.Close(); };
			prompt.Controls.Add(confirmation);
			prompt.Controls.Add(cancel);
			prompt.Controls.Add(textLabel);
			prompt.Controls.Add(num);

			// The range is that of int, so any val can be shown and the value read back fits.
			num.Value = val;
			DialogResult result = prompt.ShowDialog();
			if (result == DialogResult.OK)
			{
				val = (int)num.Value;
			}
			// A form shown with ShowDialog is not disposed when it closes, so it is released here
			// after the value has been read.
			prompt.Dispose();
			return result;
		}
		/// <summary>
		/// Each AnchorPoint takes x, y, whether links may arrive, whether links may leave, a mark
		/// style and a color. Inputs are red and sit at x 0, and outputs are green and sit at x 60.
		/// Percentile units make positions scale with the node. For example, (60,30) on a node 50
		/// wide and 30 tall falls 30 units from the left and 9 from the top.
		/// </summary>
		public static AnchorPattern CreatePattern(string name)
		{
			AnchorPattern ap = new AnchorPattern();
			// Starts from an empty point list, so only the points added below make up the pattern.
			ap.Points.Clear();
			switch (name)
			{
				// These types get one output point and no input, so links can only leave them.
				case "bi":
				case "ai":
				case "oi":
				case "tk":
				case "sf":
				case "tv":
				case "hv":
				case "const":
				case "co2":
				case "tvc":
				case "shtup":
				case "shtdwn":
					AnchorPoint o11 = new AnchorPoint(60, 30, false, true, MarkStyle.None, Color.Green);
					o11.XUnit = UnitType.Percentile;
					o11.YUnit = UnitType.Percentile;
					ap.Points.Add(o11);
					break;
				// Four outputs are stacked at 38 percent across, at heights 10, 30, 50 and 70, and
				// one input sits at the left edge at 40. The outputs are added before the input,
				// so the input comes last in the point list.
				case "bus":
					AnchorPoint o1 = new AnchorPoint(38, 10, false, true, MarkStyle.None, Color.Red);
					o1.XUnit = UnitType.Percentile;
					o1.YUnit = UnitType.Percentile;
					AnchorPoint o2 = new AnchorPoint(38, 30, false, true, MarkStyle.None, Color.Red);
					o2.XUnit = UnitType.Percentile;
					o2.YUnit = UnitType.Percentile;
					AnchorPoint o3 = new AnchorPoint(38, 50, false, true, MarkStyle.None, Color.Red);
					o3.XUnit = UnitType.Percentile;
					o3.YUnit = UnitType.Percentile;
					AnchorPoint o4 = new AnchorPoint(38, 70, false, true, MarkStyle.None, Color.Red);
					o4.XUnit = UnitType.Percentile;
					o4.YUnit = UnitType.Percentile;
					AnchorPoint i1 = new AnchorPoint(0, 40, true, false, MarkStyle.None, Color.Green);
					i1.XUnit = UnitType.Percentile;
					i1.YUnit = UnitType.Percentile;
					ap.Points.Add(o1);
					ap.Points.Add(o2);
					ap.Points.Add(o3);
					ap.Points.Add(o4);
					ap.Points.Add(i1);
					break;
				// Four inputs sit at heights 10, 30, 50 and 70. The output is at 40, which is the
				// midpoint of that span.
				case "and":
				case "nand":
				case "or":
				case "nor":
				case "lsw":
					AnchorPoint i12 = new AnchorPoint(0, 10, true, false, MarkStyle.None, Color.Red);
					i12.XUnit = UnitType.Percentile;
					i12.YUnit = UnitType.Percentile;
					AnchorPoint i22 = new AnchorPoint(0, 30, true, false, MarkStyle.None, Color.Red);
					i22.XUnit = UnitType.Percentile;
					i22.YUnit = UnitType.Percentile;
					AnchorPoint i32 = new AnchorPoint(0, 50, true, false, MarkStyle.None, Color.Red);
					i32.XUnit = UnitType.Percentile;
					i32.YUnit = UnitType.Percentile;
					AnchorPoint i42 = new AnchorPoint(0, 70, true, false, MarkStyle.None, Color.Red);
					i42.XUnit = UnitType.Percentile;
					i42.YUnit = UnitType.Percentile;
					AnchorPoint o12 = new AnchorPoint(60, 40, false, true, MarkStyle.None, Color.Green);
					o12.XUnit = UnitType.Percentile;
					o12.YUnit = UnitType.Percentile;
					ap.Points.Add(i12);
					ap.Points.Add(i22);
					ap.Points.Add(i32);
					ap.Points.Add(i42);
					ap.Points.Add(o12);
					break;
				// Three inputs sit at heights 10, 30 and 70, which leaves the 50 slot empty. The
				// output is at 40.
				case "math":
					AnchorPoint i13 = new AnchorPoint(0, 10, true, false, MarkStyle.None, Color.Red);
					i13.XUnit = UnitType.Percentile;
					i13.YUnit = UnitType.Percentile;
					AnchorPoint i23 = new AnchorPoint(0, 30, true, false, MarkStyle.None, Color.Red);
					i23.XUnit = UnitType.Percentile;
					i23.YUnit = UnitType.Percentile;
					AnchorPoint i33 = new AnchorPoint(0, 70, true, false, MarkStyle.None, Color.Red);
					i33.XUnit = UnitType.Percentile;
					i33.YUnit = UnitType.Percentile;
					AnchorPoint o13 = new AnchorPoint(60, 40, false, true, MarkStyle.None, Color.Green);
					o13.XUnit = UnitType.Percentile;
					o13.YUnit = UnitType.Percentile;
					ap.Points.Add(i13);
					ap.Points.Add(i23);
					ap.Points.Add(i33);
					ap.Points.Add(o13);
					break;
				// Two inputs sit at 10 and 50, and the output sits halfway between them at 30.
				case "xor":
				case "mov":
					AnchorPoint i14 = new AnchorPoint(0, 10, true, false, MarkStyle.None, Color.Red);
					AnchorPoint i24 = new AnchorPoint(0, 50, true, false, MarkStyle.None, Color.Red);
					AnchorPoint o14 = new AnchorPoint(60, 30, false, true, MarkStyle.None, Color.Green);
					i14.XUnit = UnitType.Percentile;
					i14.YUnit = UnitType.Percentile;
					i24.XUnit = UnitType.Percentile;
					i24.YUnit = UnitType.Percentile;
					o14.XUnit = UnitType.Percentile;
					o14.YUnit = UnitType.Percentile;
					ap.Points.Add(i14);
					ap.Points.Add(i24);
					ap.Points.Add(o14);
					break;
				// One input and one output face each other at 30 percent height. The "reg" and
				// "re"/"fe" cases below build the same layout.
				case "not":
					AnchorPoint i15 = new AnchorPoint(0, 30, true, false, MarkStyle.None, Color.Red);
					AnchorPoint o15 = new AnchorPoint(60, 30, false, true, MarkStyle.None, Color.Green);
					i15.XUnit = UnitType.Percentile;
					i15.YUnit = UnitType.Percentile;
					o15.XUnit = UnitType.Percentile;
					o15.YUnit = UnitType.Percentile;
					ap.Points.Add(i15);
					ap.Points.Add(o15);
					break;
				case "reg":
					AnchorPoint i16 = new AnchorPoint(0, 30, true, false, MarkStyle.None, Color.Red);
					AnchorPoint o16 = new AnchorPoint(60, 30, false, true, MarkStyle.None, Color.Green);
					i16.XUnit = UnitType.Percentile;
					i16.YUnit = UnitType.Percentile;
					o16.XUnit = UnitType.Percentile;
					o16.YUnit = UnitType.Percentile;
					ap.Points.Add(i16);
					ap.Points.Add(o16);
					break;
				case "re":
				case "fe":
					AnchorPoint i17 = new AnchorPoint(0, 30, true, false, MarkStyle.None, Color.Red);
					AnchorPoint o17 = new AnchorPoint(60, 30, false, true, MarkStyle.None, Color.Green);
					i17.XUnit = UnitType.Percentile;
					i17.YUnit = UnitType.Percentile;
					o17.XUnit = UnitType.Percentile;
					o17.YUnit = UnitType.Percentile;
					ap.Points.Add(i17);
					ap.Points.Add(o17);
					break;
				// This is the same two-input, one-output layout as "xor", with the output midway
				// at 30.
				case "tond":
				case "mtod":
				case "pons":
				case "tofd":
				case "blnk":
				case "tonr":
				case "setr":
				case "monbi":
				case "cntup":
				case "cntdown":
				case "cmpr":
				case "asyncp":
					AnchorPoint i18 = new AnchorPoint(0, 10, true, false, MarkStyle.None, Color.Red);
					AnchorPoint i28 = new AnchorPoint(0, 50, true, false, MarkStyle.None, Color.Red);
					AnchorPoint o18 = new AnchorPoint(60, 30, false, true, MarkStyle.None, Color.Green);
					i18.XUnit = UnitType.Percentile;
					i18.YUnit = UnitType.Percentile;
					i28.XUnit = UnitType.Percentile;
					i28.YUnit = UnitType.Percentile;
					o18.XUnit = UnitType.Percentile;
					o18.YUnit = UnitType.Percentile;
					ap.Points.Add(i18);
					ap.Points.Add(i28);
					ap.Points.Add(o18);
					break;
				// The pattern has three inputs and no output point, so no link can leave this
				// block.
				case "shutter":
					AnchorPoint i19 = new AnchorPoint(0, 10, true, false, MarkStyle.None, Color.Red);
					AnchorPoint i29 = new AnchorPoint(0, 30, true, false, MarkStyle.None, Color.Red);
					AnchorPoint i39 = new AnchorPoint(0, 50, true, false, MarkStyle.None, Color.Red);
					i19.XUnit = UnitType.Percentile;
					i19.YUnit = UnitType.Percentile;
					i29.XUnit = UnitType.Percentile;
					i29.YUnit = UnitType.Percentile;
					i39.XUnit = UnitType.Percentile;
					i39.YUnit = UnitType.Percentile;
					ap.Points.Add(i19);
					ap.Points.Add(i29);
					ap.Points.Add(i39);
					break;
				case "macro":
					AnchorPoint i110 = new AnchorPoint(0, 10, true, false, MarkStyle.None, Color.Red);
					AnchorPoint i210 = new AnchorPoint(0, 50, true, false, MarkStyle.None, Color.Red);
					AnchorPoint o110 = new AnchorPoint(60, 30, false, true, MarkStyle.None, Color.Green);
					i110.XUnit = UnitType.Percentile;
					i110.YUnit = UnitType.Percentile;
					i210.XUnit = UnitType.Percentile;
					i210.YUnit = UnitType.Percentile;
					o110.XUnit = UnitType.Percentile;
					o110.YUnit = UnitType.Percentile;
					ap.Points.Add(i110);
					ap.Points.Add(i210);
					ap.Points.Add(o110);
					break;
				// These types have a single input and no output. The input sits at 2 percent
				// across instead of on the left edge.
				case "seto":
				case "sms":
				case "hint":
				case "print":
				case "email":
				case "push":
				case "armf":
				case "armn":
				case "disarm":
					AnchorPoint i20 = new AnchorPoint(2, 30, true, false, MarkStyle.None, Color.Red);
					i20.XUnit = UnitType.Percentile;
					i20.YUnit = UnitType.Percentile;
					ap.Points.Add(i20);
					break;
				// Unknown type strings yield no pattern, so callers must handle null.
				default:
					return null;
			}
			return ap;
		}
        #endregion
		#region Logistic_Control
		/// <summary>
		/// Checks whether a block has the incoming and outgoing links its type requires.
		/// </summary>
		/// <param name="bo">The current block</param>
		/// <param name="type">Its type</param>
		/// <param name="incomingCount">Its incoming links</param>
		/// <param name="outgoingCount">Its outgoing links</param>
		public static bool IsBoxProperlyLinked(ShapeNode bo, string type, int incomingCount, int outgoingCount)
		{
			// Each case compares the counts with the rule for that type. For example, an "and"
			// block with 1 incoming and 1 outgoing link returns false because it needs more than
			// one input.
			switch (type)
			{
				case "bi":
				case "oi":
				case "ai":
				case "tk":
				case "sf":
				case "tv":
				case "hv":
				case "co2":
				case "tvc":
				case "const":
				case "shtup":
				case "shtdwn":
					// A source passes once it has at least one outgoing link. Its incoming count
					// is not checked.
					if (outgoingCount >= 1)
						return true;
					else
						return false;
				// Gates need at least one output and at least two inputs.
				case "and":
				case "nand":
				case "xor":
				case "or":
				case "nor":
					if (outgoingCount >= 1 && incomingCount > 1)
						return true;
					else
						return false;
				// These types need exactly one input. A second incoming link fails the check even
				// when an output exists.
				case "not":
				case "re":
				case "fe":
					if (outgoingCount >= 1 && incomingCount == 1)
						return true;
					else
						return false;
				// One link on each side is enough for these types.
				case "bus":
				case "tond":
				case "mtod":
				case "pons":
				case "tofd":
				case "blnk":
				case "tonr":
				case "setr":
				case "monbi":
				case "asyncp":
				case "lsw":
					if (outgoingCount >= 1 && incomingCount >= 1)
						return true;
					else
						return false;
				// This is the same rule as the gates: at least one output and two or more inputs.
				case "cntup":
				case "cntdown":
				case "mov":
					if (outgoingCount >= 1 && incomingCount > 1)
						return true;
					else
						return false;
				// Exactly two inputs are required, which matches the two input points its pattern
				// provides.
				case "cmpr":
					if (outgoingCount >= 1 && incomingCount == 2)
						return true;
					else
						return false;
				// Sinks pass only with exactly one incoming link. Outgoing links are not counted.
				case "seto":
				case "sms":
				case "hint":
				case "print":
				case "email":
				case "push":
				case "armf":
				case "armn":
				case "disarm":
					if (incomingCount == 1)
						return true;
					else
						return false;
				// More than two inputs are required, so three is the minimum, which matches the
				// three input points in its pattern. Outgoing links are not checked.
				case "shutter":
					if (incomingCount > 2)
						return true;
					else
						return false;
				// Two or more inputs plus an output pass, so not all three of its input points
				// must be used.
				case "math":
					if (outgoingCount >= 1 && incomingCount >= 2)
						return true;
					else
						return false;
				// This fails only when the block has no links at all. For example, 0 incoming and
				// 1 outgoing returns true.
				case "reg":
					if (outgoingCount == 0 && incomingCount == 0)
						return false;
					else
						return true;
				case "macro":
					if (outgoingCount == 0 && incomingCount == 0)
						return false;
					else
						return true;
				// Unknown type strings are treated as not properly linked.
				default:
					return false;
			}
		}
		#endregion
    }
}
