/*
 * Tests the script rules in clsBLL and the script generator of the main window. The theories call
 * the static rules directly: CreatePattern's counts of input-only and output-only anchors for each
 * block kind, and IsBoxProperlyLinked's accepted incoming and outgoing link counts. The facts
 * build diagrams through Editor and check the generated script, or the message shown when
 * generation is refused.
 */
using System.Linq;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms.Samples.CS.LogicGates;
using Xunit;

namespace DiagramEditor.Tests
{
    public class ScriptRuleTests
    {
        [Theory]
        [InlineData("bi", 0, 1)]
        [InlineData("bus", 1, 4)]
        [InlineData("and", 4, 1)]
        [InlineData("math", 3, 1)]
        [InlineData("xor", 2, 1)]
        [InlineData("not", 1, 1)]
        [InlineData("tond", 2, 1)]
        [InlineData("shutter", 3, 0)]
        [InlineData("seto", 1, 0)]
        public void CreatePattern_gives_each_kind_its_inputs_and_outputs(string kind, int inputs, int outputs)
        {
            AnchorPattern pattern = clsBLL.CreatePattern(kind);
            // Anchors that allow both directions are counted in neither total.
            Assert.Equal(inputs, pattern.Points.Count(p => p.AllowIncoming && !p.AllowOutgoing));
            Assert.Equal(outputs, pattern.Points.Count(p => p.AllowOutgoing && !p.AllowIncoming));
            // Every anchor's X is percentile, which Editor.Anchor scales by the block width.
            Assert.All(pattern.Points, p => Assert.Equal(UnitType.Percentile, p.XUnit));
        }

        [Fact]
        public void CreatePattern_knows_no_other_kind()
        {
            // Kinds that have no pattern get null.
            Assert.Null(clsBLL.CreatePattern("text"));
        }

        [Theory]
        [InlineData("bi", 0, 1, true)]
        [InlineData("bi", 0, 0, false)]
        [InlineData("and", 1, 1, false)]
        [InlineData("and", 2, 1, true)]
        [InlineData("not", 2, 1, false)]
        [InlineData("cmpr", 2, 1, true)]
        [InlineData("cmpr", 3, 1, false)]
        [InlineData("tond", 1, 0, false)]
        [InlineData("seto", 1, 0, true)]
        [InlineData("seto", 2, 0, false)]
        [InlineData("shutter", 2, 0, false)]
        [InlineData("reg", 0, 1, true)]
        [InlineData("macro", 0, 0, false)]
        [InlineData("text", 1, 1, false)]
        public void IsBoxProperlyLinked_checks_the_link_counts_of_each_kind(string kind, int incoming, int outgoing, bool expected)
        {
            // No node is passed, so these cases judge only the kind and the counts.
            Assert.Equal(expected, clsBLL.IsBoxProperlyLinked(null, kind, incoming, outgoing));
        }

        [Fact]
        public void Script_is_refused_for_missing_links_and_for_two_wires_on_one_input()
        {
            using (Editor editor = new Editor())
            {
                ShapeNode i1 = editor.Place("bi", 100, 100, Answer.Choose(0));
                // The and gate has four inputs; with one linked, the count rule refuses it.
                ShapeNode gate = editor.Place("and", 300, 150);
                editor.Link(i1, 0, gate, 0);
                Assert.Null(editor.Script(Answer.Button("OK")));
                Assert.Equal("Błąd generowania skryptu: Połączenia pomiędzy bloczkami są niekompletne lub niepoprawne !", Ui.Messages.Last());
                // The block that broke the rule is left selected.
                Assert.True(gate.Selected);

                ShapeNode i2 = editor.Place("bi", 100, 300, Answer.Choose(1));
                // Two wires on input 0 give two incoming links, a count the and rule accepts, yet
                // the script is still refused.
                editor.Link(i2, 0, gate, 0);
                Assert.Null(editor.Script(Answer.Button("OK")));
                Assert.Equal("Błąd generowania skryptu: Połączenia pomiędzy bloczkami są niekompletne lub niepoprawne !", Ui.Messages.Last());
                Assert.True(gate.Selected);
            }
        }

        [Fact]
        public void Script_orders_each_line_after_the_lines_that_assign_what_it_reads()
        {
            using (Editor editor = new Editor())
            {
                // Blocks are placed against the signal direction, so the expected script order
                // cannot come from the order of placement.
                ShapeNode output = editor.Place("seto", 700, 150, Answer.Choose(0));
                ShapeNode relay = editor.Place("tofd", 500, 150, Answer.Number(2, "s"));
                ShapeNode not = editor.Place("not", 300, 150);
                ShapeNode gate = editor.Place("or", 300, 350);
                ShapeNode i1 = editor.Place("bi", 100, 100, Answer.Choose(0));
                ShapeNode i2 = editor.Place("bi", 100, 300, Answer.Choose(1));
                editor.Link(i1, 0, gate, 0);
                editor.Link(i2, 0, gate, 1);
                // Anchor 4 serves as the or gate's output.
                editor.Link(gate, 4, not, 0);
                editor.Link(not, 1, relay, 0);
                editor.Link(relay, 2, output, 0);
                // Only the text after the loop header is compared, and lines end with carriage
                // returns. Each variable is assigned before it is read: I1 and I2, then M2 from
                // them, M1 from M2, R1 from M1, and seto last.
                string body = editor.Script().Split(new[] { "while(1){\r" }, System.StringSplitOptions.None)[1];
                Assert.Equal("I1=geti(1);\rI2=geti(2);\rM2=I1|I2;\rM1=!M2;\rR1=tofd(0,M1,0,2,1);\rseto(1,R1);\r};\r};", body);
            }
        }

        [Fact]
        public void Script_is_refused_past_100_variables_and_past_the_panel_size()
        {
            using (Editor editor = new Editor())
            {
                Ui.Run(() =>
                {
                    // 101 plain nodes with Ids D1 to D101 make one variable more than the limit of
                    // 100 named in the message.
                    for (int i = 1; i <= 101; i++)
                        editor.Diagram.Factory.CreateShapeNode(0, 0, 10, 10).Id = "D" + i;
                });
                Assert.Null(editor.Script(Answer.Button("OK")));
                Assert.Equal("Błąd generowania skryptu: Przekroczona maksymalna liczba zmiennych (100)", Ui.Messages.Last());
            }
            using (Editor editor = new Editor())
            {
                // After menuItem4 is confirmed, a 2000-character hint makes the script larger than
                // 2047 bytes.
                editor.Click("menuItem4", Answer.Button("Yes"));
                ShapeNode input = editor.Place("bi", 100, 100, Answer.Choose(0));
                ShapeNode hint = editor.Place("hint", 300, 100, Answer.Texts(new string('x', 2000)));
                editor.Link(input, 0, hint, 0);
                Assert.Null(editor.Script(Answer.Button("OK")));
                Assert.Equal("Błąd generowania skryptu: Przekroczony rozmiar skryptu >2047 bajtów", Ui.Messages.Last());
                // After menuItem6 is confirmed, the same diagram is accepted, so the size limit
                // depends on the chosen menu item.
                editor.Click("menuItem6", Answer.Button("Yes"));
                input = editor.Place("bi", 100, 100, Answer.Choose(0));
                hint = editor.Place("hint", 300, 100, Answer.Texts(new string('x', 2000)));
                editor.Link(input, 0, hint, 0);
                Assert.NotNull(editor.Script());
            }
        }

        [Fact]
        public void Script_needs_a_register_behind_move_and_math()
        {
            using (Editor editor = new Editor())
            {
                ShapeNode i1 = editor.Place("bi", 100, 100, Answer.Choose(0));
                ShapeNode i2 = editor.Place("bi", 100, 300, Answer.Choose(1));
                ShapeNode move = editor.Place("mov", 300, 150);
                ShapeNode output = editor.Place("seto", 500, 150, Answer.Choose(0));
                editor.Link(i1, 0, move, 0);
                editor.Link(i2, 0, move, 1);
                // The links are complete, but move with no register behind it is refused.
                editor.Link(move, 2, output, 0);
                Assert.Null(editor.Script(Answer.Button("OK")));
                Assert.Equal("Błąd generowania skryptu: Do wyjścia bloczka Move musi być podłączony bloczek Register", Ui.Messages.Last());

                ShapeNode register = editor.Place("reg", 500, 400, Answer.Choose(2));
                // The output is removed so that the register is move's only successor.
                Ui.Run(() => editor.Diagram.Nodes.Remove(output));
                editor.Link(move, 2, register, 0);
                // The expected line copies I1 into D3 only when I2 equals 1, so I2, linked to
                // input 1, is the condition.
                Assert.Contains("if(I2==1){D3=I1;};", editor.Script());
            }
        }
    }
}
