/*
 * Checks the start-up window: five top-level groups in the block tree, a 64-entry inputs list, a
 * shutter list, and a diagram holding only a text block reading "Opis:".
 */
using System.Linq;
using MindFusion.Diagramming;
using Xunit;

namespace DiagramEditor.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_builds_the_window_with_the_NeoGSMIP64_lists_and_the_description_box()
        {
            using (Editor editor = new Editor())
            {
                Assert.Equal(5, editor.Form.blockstree.Nodes.Count);
                Assert.Equal(64, editor.Get<string[]>("InputsList").Length);
                Assert.NotNull(editor.Get<string[]>("ShuttersList"));
                ShapeNode box = Assert.Single(editor.Nodes);
                Assert.Equal("Opis:", box.Text);
                Assert.Equal("text", box.Tag);
            }
        }
    }
}
