/*
 * Starts the main window only when no other process already holds the named mutex; otherwise it
 * shows a warning and exits.
 */
using System.Threading;
using System.Windows.Forms;

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    static class Program
    {
        /// <summary>
        /// Static, so the mutex stays referenced while the form runs.
        /// </summary>
        private static Mutex m_Mutex;

        [System.STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool isNew;
            // isNew is true only when this call created the mutex.
            m_Mutex = new Mutex(true, "DiagramMutex", out isNew);

            if (isNew)
                Application.Run(new MainForm());
            else
                MessageBox.Show("Program jest już uruchomiony.",
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
