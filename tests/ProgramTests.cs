/*
 * Tests of the whole main window: its connection to a separately started manager process, help
 * mode, the about box, exit confirmation, and the number prompt in clsBLL. Each test drives an
 * Editor through Ui.Run, answering dialogs in order. The manager test polls with WaitFor because
 * the form reacts to the process asynchronously.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms.Samples.CS.LogicGates;
using Xunit;

namespace DiagramEditor.Tests
{
    public class ProgramTests
    {
        /// <summary>The manager stand-in, serving the pipe until disposed.</summary>
        private sealed class Manager : IDisposable
        {
            /// <summary>
            /// Owned by this object; Dispose kills the process and waits for it to exit.
            /// </summary>
            private readonly Process process;

            public Manager(string panel, string file)
            {
                // Runs Manager.exe under mono with the panel name and the quoted output path as
                // arguments; the quotes keep a path with spaces as one argument.
                process = Process.Start(new ProcessStartInfo("mono", "Manager.exe " + panel + " \"" + file + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                // Waits for the first line of output before returning, so the test talks to the
                // process only once it has written something.
                process.StandardOutput.ReadLine();
            }

            public void Dispose()
            {
                // Killing the process ends the connection, which the later disconnect assertions
                // depend on.
                process.Kill();
                process.WaitForExit();
                process.Dispose();
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Checks every 100 ms for up to 30 seconds, then fails the test with "timed out".
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void Follows_the_manager_and_writes_the_script_to_it()
        {
            string file = Path.GetTempFileName();
            // The unique temp name is reserved and the file deleted, so the file appearing again
            // shows that the script was written.
            File.Delete(file);
            using (Editor editor = new Editor())
            {
                ToolStripStatusLabel label = editor.Get<ToolStripStatusLabel>("label");
                ToolStripButton write = editor.Get<ToolStripButton>("write");
                bool offThread = false;
                // Records whether the status label ever changes off the form's thread; the test
                // ends by asserting it never does.
                label.TextChanged += delegate { offThread |= editor.Form.InvokeRequired; };
                using (new Manager("NeoGSMIP", file))
                {
                    // The reply begins with the panel name followed by a NUL character.
                    Assert.StartsWith("NeoGSMIP\0", editor.Form.SendCommand("ID"));
                    WaitFor(() => write.Enabled);
                    Assert.Equal("Połączono z NeoGSMIPManager, centrala NeoGSMIP", label.Text);
                    // The connected panel sets the input count: 32 here, against 64 at start-up.
                    Assert.Equal(32, editor.Get<string[]>("InputsList").Length);
                    Assert.True(editor.Get<PictureBox>("managerconnectimage").Visible);

                    ShapeNode input = editor.Place("bi", 100, 100, Answer.Choose(0));
                    ShapeNode output = editor.Place("seto", 300, 100, Answer.Choose(0));
                    // A script that is not generated is not sent.
                    editor.Click("write", Answer.Button("OK"));
                    // No command is queued after the refused write.
                    Assert.Empty(editor.Get<System.Collections.Generic.Queue<string>>("cmd"));
                    editor.Link(input, 0, output, 0);
                    editor.Click("write");
                    WaitFor(() => File.Exists(file));
                    // The file the manager writes must equal the generated script exactly.
                    Assert.Equal(editor.Form.source_vars, File.ReadAllText(file));
                }
                // Leaving the using block kills the manager, and the write button must then turn
                // off without any user action.
                WaitFor(() => !write.Enabled);
                Assert.Equal("Rozłączono z NeoGSMIPManger", label.Text);
                using (new Manager("NOCOMM", file))
                {
                    // A manager started with the other panel argument produces the no-connection
                    // status.
                    WaitFor(() => label.Text == "Brak połączenia z centralą.");
                }
                Assert.False(offThread);
            }
        }

        [Fact]
        public void Help_mode_shows_the_picture_of_a_tree_leaf_or_a_block()
        {
            using (Editor editor = new Editor())
            {
                // Inputs and output controls have their pictures under other resource names.
                ShapeNode input = editor.Place("bi", 100, 100, Answer.Choose(0));
                // The help window is one form kept in a field, shown and hidden by help mode.
                Form help = editor.Get<Form>("helpwin");
                editor.Focus();
                editor.Click("helpToolStripButton");
                Assert.False(help.Visible);
                editor.Mouse(MouseButtons.Left, new System.Drawing.PointF(input.Bounds.X + input.Bounds.Width / 2, input.Bounds.Y + input.Bounds.Height / 2));
                Assert.True(help.Visible);
                Ui.Run(() => help.Hide());
                // While help mode is on, selecting a tree node reopens the hidden help window; the
                // node is the first child of the fifth top-level group.
                Ui.Run(() => editor.Form.blockstree.SelectedNode = editor.Form.blockstree.Nodes[4].Nodes[0]);
                Assert.True(help.Visible);
                // Clicking the button again leaves help mode and hides the window.
                editor.Click("helpToolStripButton");
                Assert.False(help.Visible);
            }
        }

        [Fact]
        public void About_opens_the_about_box()
        {
            using (Editor editor = new Editor())
            {
                string caption = null;
                // The answer records the dialog caption before pressing OK.
                editor.Click("menuItem2", form =>
                {
                    caption = form.Text;
                    Answer.OK(form);
                });
                Assert.Equal("O programie", caption);
            }
        }

        [Fact]
        public void Exit_asks_first_and_No_keeps_the_window()
        {
            using (Editor editor = new Editor())
            {
                // Each of the three exit paths is answered No once, so each must open exactly one
                // question or Ui.Run fails.
                editor.Click("mitExit", Answer.Button("No"));
                editor.Click("exit", Answer.Button("No"));
                Ui.Run(() => editor.Form.Close(), Answer.Button("No"));
                Assert.True(editor.Form.Visible);
                Assert.Equal("Potwierdzenie wyjścia: Jesteś pewnien że chcesz zakończyć pracę?", Ui.Messages.Last());
                // Yes lets the close go through, and the form is no longer visible.
                Ui.Run(() => editor.Form.Close(), Answer.Button("Yes"));
                Assert.False(editor.Form.Visible);
            }
        }

        [Fact]
        public void Number_prompt_writes_the_number_back_on_OK_only()
        {
            int value = 5;
            // OK writes the typed number back through the ref parameter.
            Ui.Run(() => clsBLL.ShowDialog(ref value, "Podaj liczbę", "Liczba"), Answer.Number(42));
            Assert.Equal(42, value);
            // Cancel leaves the earlier value unchanged.
            Ui.Run(() => clsBLL.ShowDialog(ref value, "Podaj liczbę", "Liczba"), Answer.Button("Cancel"));
            Assert.Equal(42, value);
            value = 150;
            // OK with nothing typed returns 150, so the field starts at the value passed in.
            Ui.Run(() => clsBLL.ShowDialog(ref value, "Podaj liczbę", "Liczba"), Answer.OK);
            Assert.Equal(150, value);
        }
    }
}
