using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MindFusion.Diagramming;
using Xunit;

namespace DiagramEditor.Tests
{
    public class EditingTests
    {
        [Fact]
        public void New_diagram_from_the_toolbar_asks_the_panel_type_and_loads_its_lists()
        {
            using (Editor editor = new Editor())
            {
                editor.Place("bi", 300, 300, Answer.Choose(0));
                editor.Click("newToolStripButton", Answer.Choose(0), Answer.Button("Yes"));
                Assert.Equal("Opis:", Assert.Single(editor.Nodes).Text);
                Assert.Equal("NEOGSMIP", editor.Get<object>("type").ToString());
                Assert.Equal(32, editor.Get<string[]>("InputsList").Length);
                // Answering No keeps the diagram and its panel type.
                editor.Click("newToolStripButton", Answer.Choose(1), Answer.Button("No"));
                Assert.Equal("NEOGSMIP", editor.Get<object>("type").ToString());

                // While connected to the manager, only its panel type can be chosen.
                editor.Set("Mconnected", true);
                editor.Click("menuItem6", Answer.Button("OK"));
                Assert.Equal("Błąd: Nie można wybrać tej centrali.", Ui.Messages.Last());
                editor.Set("Mconnected", false);
                editor.Click("menuItem6", Answer.Button("Yes"));
                Assert.Equal(64, editor.Get<string[]>("InputsList").Length);
            }
        }

        [Fact]
        public void Placing_a_block_gives_its_name_tag_and_anchor_pattern()
        {
            using (Editor editor = new Editor())
            {
                ShapeNode input = editor.Place("bi", 100, 100, Answer.Choose(2));
                Assert.Equal("I3", input.Text);
                Assert.Equal("I;bi;geti;3", input.Tag);
                Assert.Single(input.AnchorPattern.Points);
                ShapeNode relay = editor.Place("tond", 300, 100, Answer.Number(5, "s"));
                Assert.Equal("R1 5s", relay.Text);
                Assert.Equal("R;tond;s;5", relay.Tag);
                ShapeNode sms = editor.Place("sms", 100, 300, Answer.Texts("Alarm", "600100200"));
                Assert.Equal("O;sms;Alarm;600100200", sms.Tag);
            }
        }

        [Fact]
        public void Placing_refuses_duplicates_limits_and_out_of_range_numbers_and_cancel_removes_the_block()
        {
            using (Editor editor = new Editor())
            {
                editor.Place("bi", 100, 100, Answer.Choose(0));
                Assert.Null(editor.Place("bi", 300, 100, Answer.Choose(0), Answer.Button("OK")));
                Assert.Equal("Błąd: Taki bloczek już istnieje", Ui.Messages.Last());

                editor.Set("relay_fun_cntr", 20);
                Assert.Null(editor.Place("tond", 100, 300, Answer.Button("OK")));
                Assert.Contains("(20) dostępnych przekaźników", Ui.Messages.Last());
                editor.Set("counter_fun_cntr", 10);
                Assert.Null(editor.Place("cntup", 100, 300, Answer.Button("OK")));
                Assert.Contains("(10) dostępnych liczników", Ui.Messages.Last());
                editor.Set("edge_fun_cntr", 39);
                Assert.Null(editor.Place("re", 100, 300, Answer.Button("OK")));
                Assert.Contains("(40) dostępnych przekaźników", Ui.Messages.Last());

                // A zone, group or macro number out of range removes the block.
                Assert.Null(editor.Place("armf", 100, 500, Answer.Number(5)));
                Assert.Equal("O;armf;;4", editor.Place("armf", 300, 500, Answer.Number(4)).Tag);
                Assert.Null(editor.Place("shutter", 500, 500, Answer.Number(0)));
                Assert.Null(editor.Place("macro", 900, 500, Answer.Number(5)));
                Assert.Null(editor.Place("cmpr", 700, 500, Answer.Button("Anuluj")));

                editor.Click("menuItem4", Answer.Button("Yes"));
                Assert.Null(editor.Place("macro", 100, 100));
                Assert.Equal("Dostępne tylko dla NeoGSMIP64", editor.Get<ToolStripStatusLabel>("label").Text);
                Assert.Null(editor.Place("armn", 300, 100, Answer.Number(3)));
            }
        }

        [Fact]
        public void Double_click_edits_a_block_with_its_current_values()
        {
            using (Editor editor = new Editor())
            {
                ShapeNode relay = editor.Place("tond", 100, 100, Answer.Number(5, "s"));
                int shown = 0;
                editor.DoubleClick(relay, form =>
                {
                    shown = (int)Answer.Controls<NumericUpDown>(form).Single().Value;
                    Answer.Number(1449, "ms")(form);
                });
                Assert.Equal(5, shown);
                Assert.Equal("R1 1400ms", relay.Text);
                Assert.Equal("R;tond;ms;1400", relay.Tag);

                ShapeNode pulses = editor.Place("asyncp", 300, 100, Answer.Numbers(new[] { 500, 2 }, "ms", "s"));
                Assert.Equal("R;asyncp;ms;500;s;2", pulses.Tag);
                string[] units = null;
                editor.DoubleClick(pulses, form =>
                {
                    units = Answer.Controls<ComboBox>(form).OrderBy(c => c.Top).Select(c => (string)c.SelectedItem).ToArray();
                    Answer.Numbers(new[] { 700, 3 }, "ms", "m")(form);
                });
                Assert.Equal(new[] { "ms", "s" }, units);
                Assert.Equal("R2 700ms 3m", pulses.Text);

                ShapeNode box = editor.Nodes.First();
                editor.DoubleClick(box);
                TextBox edit = Answer.Controls<TextBox>(editor.View).Single();
                Ui.Run(() =>
                {
                    edit.Text = "Opis: brama";
                    edit.GetType().GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(edit, new object[] { new KeyEventArgs(Keys.Enter) });
                });
                Assert.Equal("Opis: brama", box.Text);
            }
        }

        [Fact]
        public void Links_join_anchors_and_delete_renumbers_the_blocks()
        {
            using (Editor editor = new Editor())
            {
                ShapeNode input = editor.Place("bi", 100, 100, Answer.Choose(0));
                ShapeNode first = editor.Place("and", 300, 100);
                ShapeNode second = editor.Place("or", 300, 300);
                editor.Link(input, 0, second, 1);
                DiagramLink link = Assert.Single(second.IncomingLinks);
                Assert.Same(input, link.Origin);
                Assert.Equal(1, link.DestinationIndex);
                Assert.Equal(Editor.Anchor(second, 1), link.ControlPoints.Last());

                editor.Drag(new PointF(330, 390), new PointF(430, 440));
                Assert.Equal(new PointF(400, 350), second.Bounds.Location);
                Assert.Equal(Editor.Anchor(second, 1), link.ControlPoints.Last());

                editor.Mouse(MouseButtons.Left, new PointF(330, 190));
                Assert.Equal("M2", second.Text);
                editor.Key(Keys.Delete);
                Assert.DoesNotContain(first, editor.Nodes);
                Assert.Equal("M1", second.Text);

                editor.Mouse(MouseButtons.Middle, new PointF(430, 440));
                Assert.Equal(90, second.RotationAngle);
                editor.Key(Keys.Control | Keys.A);
                Assert.True(editor.Nodes.All(n => n.Selected));
            }
        }

        [Fact]
        public void Generates_the_script_of_a_chain()
        {
            using (Editor editor = new Editor())
            {
                ShapeNode i1 = editor.Place("bi", 100, 100, Answer.Choose(0));
                ShapeNode i2 = editor.Place("bi", 100, 300, Answer.Choose(1));
                ShapeNode gate = editor.Place("and", 300, 150);
                ShapeNode relay = editor.Place("tond", 500, 150, Answer.Number(5, "s"));
                ShapeNode output = editor.Place("seto", 700, 150, Answer.Choose(0));
                editor.Link(i1, 0, gate, 0);
                editor.Link(i2, 0, gate, 1);
                editor.Link(gate, 4, relay, 0);
                editor.Link(relay, 2, output, 0);
                Assert.Equal("int I1;\rint I2;\rint M1;\rint R1;\rmain()\r{\rwhile(1){\rI1=geti(1);\rI2=geti(2);\r"
                    + "M1=I1&I2;\rR1=tond(0,M1,0,5,1);\rseto(1,R1);\r};\r};", editor.Script());
                Assert.Equal("Rozmiar skryptu: 123 bajty", editor.Get<ToolStripStatusLabel>("label").Text);
            }
        }
    }
}
