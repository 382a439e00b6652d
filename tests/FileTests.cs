using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MindFusion.Diagramming;
using Xunit;

namespace DiagramEditor.Tests
{
    public class FileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "diagram-tests-" + Guid.NewGuid().ToString("N"));

        public FileTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>An input, a not gate and an output control, linked in a chain.</summary>
        private static void Chain(Editor editor)
        {
            ShapeNode input = editor.Place("bi", 100, 100, Answer.Choose(0));
            ShapeNode not = editor.Place("not", 300, 100);
            ShapeNode output = editor.Place("seto", 500, 100, Answer.Choose(1));
            editor.Link(input, 0, not, 0);
            editor.Link(not, 1, output, 0);
        }

        [Fact]
        public void Saves_the_script_with_underscores_kept()
        {
            using (Editor editor = new Editor())
            {
                ShapeNode flag = editor.Place("sf", 100, 100, Answer.Choose(2));
                ShapeNode output = editor.Place("seto", 300, 100, Answer.Choose(0));
                editor.Link(flag, 0, output, 0);
                string file = Path.Combine(folder, "script.txt");
                editor.Click("mnuExport", Answer.File(file));
                Assert.Equal(editor.Form.source_vars, File.ReadAllText(file));
                Assert.Contains("int awaria_zasilania;", File.ReadAllText(file));
            }
        }

        [Fact]
        public void A_saved_diagram_opens_with_its_blocks_links_and_panel_type()
        {
            string file = Path.Combine(folder, "chain.dgr");
            string script;
            using (Editor editor = new Editor())
            {
                editor.Click("menuItem4", Answer.Button("Yes"));
                Chain(editor);
                script = editor.Script();
                editor.Click("saveToolStripButton", Answer.File(file));
            }
            using (Editor editor = new Editor())
            {
                editor.Click("openToolStripButton", Answer.File(file));
                Assert.Equal("NEOGSMIP", editor.Get<object>("type").ToString());
                Assert.Equal(32, editor.Get<string[]>("InputsList").Length);
                Assert.Equal(new[] { "Opis:", "I1", "M1", "O_2" }, editor.Nodes.Select(n => n.Text));
                Assert.Equal("O;seto;seto;2", editor.Nodes[3].Tag);
                DiagramLink link = Assert.Single(editor.Nodes[3].IncomingLinks);
                Assert.Same(editor.Nodes[2], link.Origin);
                Assert.Equal(0, link.DestinationIndex);
                Assert.Equal(script, editor.Script());

                File.WriteAllText(file, "no diagram");
                editor.Click("mitLoad", Answer.File(file), Answer.Button("OK"));
                Assert.StartsWith("Błąd odczytu/parsowania pliku !: ", Ui.Messages.Last());
            }
        }

        [Fact]
        public void Exports_a_one_page_pdf_with_the_picture_of_the_diagram()
        {
            using (Editor editor = new Editor())
            {
                Chain(editor);
                string file = Path.Combine(folder, "diagram.pdf");
                editor.Click("menuItem3", Answer.File(file));
                string pdf = Encoding.ASCII.GetString(File.ReadAllBytes(file));
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("/Count 1", pdf);
                Assert.Contains("/DCTDecode", pdf);
            }
        }

        [Fact]
        public void Paste_renumbers_the_copies_and_undo_redo_step_through_the_edits()
        {
            using (Editor editor = new Editor())
            {
                Chain(editor);
                editor.Key(Keys.Control | Keys.A);
                editor.Key(Keys.Control | Keys.C);
                editor.Key(Keys.Control | Keys.V);
                Assert.Equal(8, editor.Nodes.Count);
                ShapeNode copy = editor.Nodes[6];
                Assert.Equal("M2", copy.Text);
                Assert.Equal(new PointF(320, 120), copy.Bounds.Location);
                Assert.Same(editor.Nodes[5], Assert.Single(copy.IncomingLinks).Origin);

                // Saving stores the panel type in diagram.Tag: that is no edit step.
                string file = Path.Combine(folder, "pasted.dgr");
                editor.Click("saveToolStripButton", Answer.File(file));
                editor.Key(Keys.Control | Keys.Z);
                Assert.Equal(4, editor.Nodes.Count);
                editor.Key(Keys.Control | Keys.Z);
                Assert.Empty(editor.Nodes[3].IncomingLinks);
                editor.Key(Keys.Control | Keys.Y);
                editor.Key(Keys.Control | Keys.Y);
                Assert.Equal(8, editor.Nodes.Count);

                // An opened diagram starts a fresh history.
                editor.Key(Keys.Control | Keys.Z);
                editor.Click("openToolStripButton", Answer.File(file));
                editor.Key(Keys.Control | Keys.Z);
                Assert.Equal(8, editor.Nodes.Count);
            }
        }
    }
}
