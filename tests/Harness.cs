/*
 * Drives the program's main window from tests on one background STA thread that runs a Windows
 * Forms message loop for the whole test run. Ui.Run passes each test step to that thread through
 * Invoke. While the step blocks inside a modal dialog, a 50 ms timer finds each newly shown modal
 * form, records its message text and posts the next queued answer to it. Answer builds those
 * answers by searching a form's control tree for buttons, combo boxes, number fields and text
 * boxes. Editor creates MainForm through Ui.Run, reaches its non-public members by reflection and
 * feeds the view mouse and key events by calling its protected handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming.WinForms.Samples.CS.LogicGates;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DiagramEditor.Tests
{
    /// <summary>Runs the program's forms on one UI thread and answers the modal dialogs they
    /// open, in the order given; every message box shown is kept in Messages.</summary>
    static class Ui
    {
        /// <summary>
        /// Grows for the whole run and is never cleared, so tests read only its last entry. Each
        /// entry is the dialog caption, a colon and a space, then the text read from the form's
        /// msgbox_text field.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();
        /// <summary>
        /// The static initializer starts the UI thread the first time Ui is used. Every later
        /// Invoke goes through this control, and its handle belongs to that thread.
        /// </summary>
        private static readonly Control invoker = StartThread();

        /// <summary>Starts the UI thread; its message loop runs for the whole test run.</summary>
        private static Control StartThread()
        {
            // Relative paths used later, such as Manager.exe in the program tests, resolve against
            // the test output folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Control created = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                // CreateControl creates the handle on this thread. Invoke needs a handle, and the
                // handle's thread is where invoked delegates run.
                created = new Control();
                created.CreateControl();
                // Signals only after the handle exists, so StartThread never returns a control
                // that cannot yet accept Invoke.
                ready.Set();
                // Application.Run without a form keeps the loop pumping until the process ends;
                // modal dialogs opened later run their own nested loops inside it.
                Application.Run();
            });
            // Windows Forms controls and their dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread, the endless loop does not keep the test process alive.
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return created;
        }

        /// <summary>
        /// Runs action synchronously on the UI thread and gives each new modal form one answer, in
        /// the order given. An exception from the action, a dialog that gets no answer, or answers
        /// left unused is rethrown on the calling thread once the action has returned.
        /// </summary>
        public static void Run(Action action, params Action<Form>[] answers)
        {
            Exception error = null;
            // Invoke blocks the test thread until the delegate returns, including all the time the
            // action spends inside modal dialog loops.
            invoker.Invoke((MethodInvoker)delegate
            {
                Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
                // A dialog stays in OpenForms while its posted answer runs, so forms already
                // answered or cancelled are kept here to avoid handling them again on the next
                // tick.
                HashSet<Form> seen = new HashSet<Form>();
                // MaxValue means no unanswered dialog is being timed yet.
                DateTime waiting = DateTime.MaxValue;
                // A Windows Forms timer ticks on the UI thread, and a modal dialog's nested loop
                // still dispatches its messages; that is how dialogs get answered while action is
                // blocked.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += delegate
                {
                    // ToList copies the matching forms first, because answering can close forms
                    // and change OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !seen.Contains(f)).ToList())
                    {
                        // The private field is read by reflection; forms without it give null, so
                        // only message boxes add entries to Messages.
                        string text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string;
                        if (text != null)
                            Messages.Add(form.Text + ": " + text);
                        if (queue.Count > 0)
                        {
                            seen.Add(form);
                            Action<Form> answer = queue.Dequeue();
                            // BeginInvoke posts the answer instead of running it inside the tick,
                            // so a modal loop that the answer itself starts cannot stall the
                            // timer.
                            form.BeginInvoke((MethodInvoker)delegate { answer(form); });
                        }
                        else if (waiting == DateTime.MaxValue)
                            waiting = DateTime.Now;
                        else if (DateTime.Now - waiting > TimeSpan.FromSeconds(5))
                        {
                            // With no answer left, a dialog is first timed, then after 5 seconds
                            // it becomes the first error and is closed with Cancel so the action
                            // can return. The start time is kept once for all dialogs.
                            error = error ?? new InvalidOperationException("Unexpected dialog: " + form.Text + " " + text);
                            seen.Add(form);
                            form.DialogResult = DialogResult.Cancel;
                        }
                    }
                };
                timer.Start();
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // The timer is disposed before leftover answers are counted, so no tick fires
                // after the action has returned.
                timer.Dispose();
                // Leftover answers mean a dialog the test expected never opened. This check is
                // skipped when an error is already set, so the first error is the one reported.
                if (error == null && queue.Count > 0)
                    error = new InvalidOperationException(queue.Count + " expected dialog(s) did not open");
            });
            // ExceptionDispatchInfo keeps the error's original stack trace when it is rethrown on
            // the test thread.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    /// <summary>Answers for the dialogs.</summary>
    static class Answer
    {
        /// <summary>
        /// Searches the whole control tree for the first button whose text matches exactly; First
        /// throws if none matches.
        /// </summary>
        public static Action<Form> Button(string text)
        {
            return form => Controls<Button>(form).First(b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// Matches the button by its DialogResult rather than by its caption.
        /// </summary>
        public static readonly Action<Form> OK = form => Controls<Button>(form).First(b => b.DialogResult == DialogResult.OK).PerformClick();

        /// <summary>Picks an item of an InputDialog and presses OK.</summary>
        public static Action<Form> Choose(int index)
        {
            return form =>
            {
                // Uses the first combo box in control-tree order.
                Controls<ComboBox>(form).First().SelectedIndex = index;
                OK(form);
            };
        }

        /// <summary>Types the numbers into the dialog's number fields, picks the units, and
        /// presses OK.</summary>
        public static Action<Form> Numbers(int[] values, params string[] units)
        {
            return form =>
            {
                // Fields and combo boxes are paired with values and units by vertical position,
                // topmost first. For example, Number(2, "s") sets the top number field to 2 and
                // selects "s" in the top combo box.
                List<NumericUpDown> fields = Controls<NumericUpDown>(form).OrderBy(c => c.Top).ToList();
                List<ComboBox> boxes = Controls<ComboBox>(form).OrderBy(c => c.Top).ToList();
                for (int i = 0; i < values.Length; i++)
                    fields[i].Value = values[i];
                for (int i = 0; i < units.Length; i++)
                    boxes[i].SelectedItem = units[i];
                OK(form);
            };
        }

        public static Action<Form> Number(int value, params string[] units)
        {
            // Wraps the single value in an array for Numbers.
            return Numbers(new[] { value }, units);
        }

        /// <summary>Types the lines into the dialog's text boxes, top to bottom, and presses
        /// OK.</summary>
        public static Action<Form> Texts(params string[] lines)
        {
            return form =>
            {
                // Text boxes below the last line given keep their text.
                List<TextBox> boxes = Controls<TextBox>(form).OrderBy(c => c.Top).ToList();
                for (int i = 0; i < lines.Length; i++)
                    boxes[i].Text = lines[i];
                OK(form);
            };
        }

        /// <summary>Types a path into a file dialog and presses Save or Open.</summary>
        public static Action<Form> File(string path)
        {
            return form =>
            {
                // The name field is taken as the combo box whose top is nearest to the top of the
                // "File name:" label, so the answer depends on that exact caption.
                Label label = Controls<Label>(form).First(l => l.Text == "File name:");
                Controls<ComboBox>(form).OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = path;
                // Accepts either caption, so the same answer serves both save and open dialogs.
                Controls<Button>(form).First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
        }

        /// <summary>
        /// Depth-first, each parent before its children, so First returns the earliest match in
        /// tree order.
        /// </summary>
        public static IEnumerable<T> Controls<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T inner in Controls<T>(child))
                    yield return inner;
            }
        }
    }

    /// <summary>The program's main window, shown and driven as a user would.</summary>
    sealed class Editor : IDisposable
    {
        /// <summary>
        /// Set inside the constructor's Ui.Run and read from the test thread afterwards.
        /// </summary>
        public MainForm Form;
        public Diagram Diagram;
        public DiagramView View;

        /// <summary>
        /// Creates and shows the form on the UI thread, so its handle and all later events belong
        /// to that thread.
        /// </summary>
        public Editor()
        {
            Ui.Run(() =>
            {
                Form = new MainForm();
                Form.Show();
                Diagram = Get<Diagram>("diagram");
                View = Get<DiagramView>("view");
                // The block counters are static; renumbering the new diagram resets them.
                Call("EnumerateShapesID");
            });
        }

        public List<ShapeNode> Nodes
        {
            // The cast throws if any diagram node is not a ShapeNode; ToList takes a snapshot of
            // the collection.
            get { return Diagram.Nodes.Cast<ShapeNode>().ToList(); }
        }

        public T Get<T>(string field)
        {
            // Finds an instance or static field of MainForm by name, public or not; for a static
            // field the form argument is ignored. An unknown name leaves GetField returning null,
            // so GetValue throws.
            return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(Form);
        }

        public void Set(string field, object value)
        {
            FieldInfo info = typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            // An enum field accepts a plain number, converted by Enum.ToObject; Set(field, 1)
            // stores the enum member whose value is 1. Unlike Get, this lookup does not include
            // public fields.
            info.SetValue(Form, info.FieldType.IsEnum ? Enum.ToObject(info.FieldType, value) : value);
        }

        public object Call(string method, params object[] args)
        {
            // The method runs on the calling thread. Only the constructor calls it inside Ui.Run.
            return typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(Form, args);
        }

        /// <summary>Clicks a toolbar button or menu item of the main window.</summary>
        public void Click(string item, params Action<Form>[] answers)
        {
            // The field is read on the test thread; only the click runs on the UI thread.
            object target = Get<object>(item);
            Ui.Run(() =>
            {
                // Toolbar buttons derive from ToolStripItem; any other target is cast to a classic
                // MenuItem, and the cast throws for other types.
                if (target is ToolStripItem)
                    ((ToolStripItem)target).PerformClick();
                else
                    ((MenuItem)target).PerformClick();
            }, answers);
        }

        /// <summary>Selects the tree leaf of a block kind and right-clicks the canvas; returns
        /// the block placed there, or null.</summary>
        public ShapeNode Place(string kind, float x, float y, params Action<Form>[] answers)
        {
            Ui.Run(() =>
            {
                // Searches every tree node depth-first, parents included, and selects the first
                // whose Tag equals kind; First throws if no node has that Tag.
                Form.blockstree.SelectedNode = Leaves(Form.blockstree.Nodes).First(n => (string)n.Tag == kind);
                // A right click on the canvas places the selected kind; the dialogs it opens get
                // the given answers.
                Press(MouseButtons.Right, new PointF(x, y));
            }, answers);
            // The new block is found by its top-left corner being equal to the click point. The
            // result is null if no block was placed there.
            return Nodes.FirstOrDefault(n => n.Bounds.Location == new PointF(x, y));
        }

        /// <summary>Drags from one block's anchor to another's.</summary>
        public void Link(ShapeNode from, int fromAnchor, ShapeNode to, int toAnchor, params Action<Form>[] answers)
        {
            // Anchor returns diagram coordinates, which Drag sends as mouse coordinates.
            Drag(Anchor(from, fromAnchor), Anchor(to, toAnchor), answers);
        }

        public void Drag(PointF from, PointF to, params Action<Form>[] answers)
        {
            Ui.Run(() =>
            {
                // Down and up carry one click and the moves carry zero; the midpoint move means
                // the view sees movement between press and release.
                Send("OnMouseDown", MouseButtons.Left, from, 1);
                Send("OnMouseMove", MouseButtons.Left, new PointF((from.X + to.X) / 2, (from.Y + to.Y) / 2), 0);
                Send("OnMouseMove", MouseButtons.Left, to, 0);
                Send("OnMouseUp", MouseButtons.Left, to, 1);
            }, answers);
        }

        public void Mouse(MouseButtons button, PointF at)
        {
            Ui.Run(() => Press(button, at));
        }

        public void DoubleClick(ShapeNode node, params Action<Form>[] answers)
        {
            // Hits 5 units inside the bottom-left corner: a block at (100, 100) of height 40 is
            // pressed at (105, 135).
            PointF at = new PointF(node.Bounds.X + 5, node.Bounds.Y + node.Bounds.Height - 5);
            Ui.Run(() =>
            {
                // A single press comes first, and then a second down with two clicks, the
                // double-click event and an up.
                Press(MouseButtons.Left, at);
                Send("OnMouseDown", MouseButtons.Left, at, 2);
                Send("OnMouseDoubleClick", MouseButtons.Left, at, 2);
                Send("OnMouseUp", MouseButtons.Left, at, 2);
            }, answers);
        }

        public void Key(Keys key, params Action<Form>[] answers)
        {
            // Calls the protected OnKeyDown handler directly, so the key reaches the view whether
            // or not it has focus.
            Ui.Run(() => View.GetType().GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(View, new object[] { new KeyEventArgs(key) }), answers);
        }

        /// <summary>Clicks the toolbar button that generates the script; the script on success,
        /// null when a message refused it.</summary>
        public string Script(params Action<Form>[] answers)
        {
            Click("script", answers);
            // An empty script memo means generation was refused. On success the result is the
            // form's source_vars, not the memo text.
            return Get<RichTextBox>("scriptmemo").Text == "" ? null : Form.source_vars;
        }

        public static PointF Anchor(ShapeNode node, int index)
        {
            AnchorPoint p = node.AnchorPattern.Points[index];
            // Percentile coordinates are scaled by the block size, others are taken as plain
            // offsets; X = 100 percent on a 40-wide block at X = 300 gives 340.
            float x = p.XUnit == UnitType.Percentile ? node.Bounds.Width * p.X / 100 : p.X;
            float y = p.YUnit == UnitType.Percentile ? node.Bounds.Height * p.Y / 100 : p.Y;
            return new PointF(node.Bounds.X + x, node.Bounds.Y + y);
        }

        public void Dispose()
        {
            // The form is disposed on the thread that created it.
            Ui.Run(() => Form.Dispose());
        }

        /// <summary>Gives the window the input focus, as a window manager does when it is
        /// clicked, and waits until it is the active form.</summary>
        public void Focus()
        {
            // Talks to the X server directly through libX11, so this works only on an X11 display;
            // the form handle is passed as the X window.
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XSetInputFocus(display, Form.Handle, 2, IntPtr.Zero);
            XCloseDisplay(display);
            // Polls up to 50 times with 20 ms sleeps, about one second, and returns even if the
            // form never becomes active. Each sleep goes through Ui.Run, so the loop processes the
            // activation messages between rounds.
            for (int i = 0; i < 50 && System.Windows.Forms.Form.ActiveForm != Form; i++)
                Ui.Run(() => Thread.Sleep(20));
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport("libX11.so.6")]
        private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        private void Press(MouseButtons button, PointF at)
        {
            // Down and up with one click each, at the same point.
            Send("OnMouseDown", button, at, 1);
            Send("OnMouseUp", button, at, 1);
        }

        private void Send(string method, MouseButtons button, PointF at, int clicks)
        {
            // Calls the view's protected handler by reflection rather than sending window
            // messages, so no real cursor is involved; coordinates are rounded to the nearest
            // integer.
            View.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(View, new object[] { new MouseEventArgs(button, clicks, (int)Math.Round(at.X), (int)Math.Round(at.Y), 0) });
        }

        private static IEnumerable<TreeNode> Leaves(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Yields each node before its children, so Place selects the first match in tree
                // order.
                yield return node;
                foreach (TreeNode inner in Leaves(node.Nodes))
                    yield return inner;
            }
        }
    }
}
