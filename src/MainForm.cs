/*
 * Main window of an editor that turns a block diagram into a script for an alarm/automation panel.
 * The user picks a block kind in the palette tree and right-clicks the diagram to drop it.
 * EditNode asks for the block's parameters through dialogs and stores them in the node: the Id is
 * the script variable name and the Tag is 'group;kind;param;value'. GenerateCodeFromDiagram runs
 * GenerateCode once per tag group to turn nodes into statements, reorders them so inputs are
 * assigned first, and wraps them in declarations and a main() loop. A background worker polls a
 * named pipe every second for the connected panel type and sends queued commands, such as a
 * generated script followed by 'SAVE'. The static name counters and the panel type are shared
 * state: NewDiagram, EnumerateShapesID and the pipe worker reset or change them.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Windows.Forms;
using MindFusion.Diagramming.Export;
using MindFusion.Diagramming.Layout;
using MindFusion.Diagramming.WinForms;
using MindFusion.Drawing;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using Pen = MindFusion.Drawing.Pen;

#endregion

namespace MindFusion.Diagramming.WinForms.Samples.CS.LogicGates
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public class MainForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.MenuItem mnuDiagram;
        private System.Windows.Forms.MenuItem mitNew;
        private System.Windows.Forms.MenuItem mitSave;
        private System.Windows.Forms.MenuItem mitLoad;
        private System.Windows.Forms.MenuItem mitExit;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.ImageList ilsIcons;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ContextMenu cxmRightClick;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.MenuItem menuItem1;
        private MindFusion.Diagramming.Layout.CascadeLayout cascadeLayout1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        /// <summary>
        /// Write button; it starts disabled, and scannertimer enables it only while Mconnected is
        /// true.
        /// </summary>
        private System.Windows.Forms.ToolStripButton write;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.ImageList ikonki;
        private System.Windows.Forms.MenuItem mnuExport;
        private System.Windows.Forms.ImageList blocksmall;
        private System.Windows.Forms.ImageList relayimages;
        private System.Windows.Forms.ImageList inputicons;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ImageList longicons;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Background worker running pipeconnecttask_DoWork; MainForm_Load starts it, and its loop
        /// never ends on its own.
        /// </summary>
        private System.ComponentModel.BackgroundWorker pipeconnecttask;
        private System.Windows.Forms.ToolStripButton script;
        private System.Windows.Forms.TabControl circuittab;
        private System.Windows.Forms.TabPage tabPage1;
        private DiagramView view;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.RichTextBox scriptmemo;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        /// <summary>
        /// One-second UI timer that syncs the connection icons and the Write button with Mconnected
        /// and type.
        /// </summary>
        private System.Windows.Forms.Timer scannertimer;
        private System.Windows.Forms.PictureBox managerconnectimage;
        private MindFusion.Diagramming.Diagram diagram;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.ToolStripButton exit;
        /// <summary>
        /// Hidden combo box; its selected index is cast straight to PanelHardType in
        /// paneltype_DropDown.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox paneltype;
        private System.Windows.Forms.ToolStripStatusLabel label;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// Palette tree. Each leaf's Tag is the block kind key passed to createNode, and category
        /// nodes have no Tag.
        /// </summary>
        public System.Windows.Forms.TreeView blockstree;
        private MindFusion.Common.WinForms.ZoomControl zoomControl1;
        private Overview overview1;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.PictureBox manager64pic;

        /// <summary>
        /// Item texts shown by the selection dialogs in EditNode. LoadLists fills each one from a
        /// text file, one item per line. The zero-based index the user picks becomes the one-based
        /// number in the block name and the script call.
        /// </summary>
        private string[] ShuttersList;
        private string[] InputsList;
        private string[] OutsList;
        private string[] systemflags;
        private string[] templist;
        private string[] humlist;
        private string[] timerslist;
        private string[] envsensorlist;
        private string[] analoginputlist;
        /// <summary>
        /// Names to declare in the script. GenerateCodeFromDiagram replaces the list, GenerateCode
        /// appends every name a statement assigns, and the list is then sorted and deduplicated
        /// before the 'int' declarations are written.
        /// </summary>
        private List<string> vars;

        /// <summary>
        /// Values are cast from dialog and combo box indices and are stored in diagram.Tag on save,
        /// so the numeric order must stay NEOGSMIP, NEOGSMIP64, BASICGSM. LoadLists has files only
        /// for the first two.
        /// </summary>
        private enum PanelHardType
        {
            NEOGSMIP = 0,
            NEOGSMIP64 = 1,
            BASICGSM = 2
        };

        /// <summary>
        /// Current panel type. It picks the list files, the zone range of arm blocks, whether macro
        /// blocks are allowed and the script size limit. The pipe worker overwrites it when the
        /// server reports a different type.
        /// </summary>
        private PanelHardType type = PanelHardType.NEOGSMIP64;
        /// <summary>
        /// source collects the statement lines, and source_vars the declarations followed by the
        /// main() wrapper and source. code_source is source_vars with underscores turned into
        /// spaces. Only code_source is shown and measured; source_vars is what gets saved to a text
        /// file or queued for the panel.
        /// </summary>
        public string source = "";
        public string source_vars = "";
        public string code_source = "";

        /// <summary>
        /// Choices offered by the cmpr, math and reg dialogs. The chosen string is copied verbatim
        /// into the node tag and from there into the script.
        /// </summary>
        string[] logiclist = new string[] { "==", "!=", "<", ">", "<=", ">=" };
        string[] mathlist = new string[] { "+", "-", "*", "/", "%" };
        string[] registerlist = new string[]
{
    "D1",
    "D2",
    "D3",
    "D4",
    "D5",
    "D6",
    "D7",
    "D8",
    "D9",
    "D10",
    "D11",
    "D12",
    "D13",
    "D14",
    "D15",
    "D16"
};

        /// <summary>
        /// Next number for new M (logic), R (relay/timer), C (counter) and E (edge) names. They are
        /// static and reset to 1 by NewDiagram and EnumerateShapesID. EditNode advances them when
        /// it creates a block of that kind; mov also advances logic_fun_cntr.
        /// </summary>
        private static int logic_fun_cntr = 1;
        private static int relay_fun_cntr = 1;
        private static int counter_fun_cntr = 1;
        private static int edge_fun_cntr = 1;

        /// <summary>
        /// One generated script statement plus the input variable names it reads.
        /// GenerateCodeFromDiagram uses vars and var_count to move a statement after the statements
        /// that assign its inputs.
        /// </summary>
        public class codeline
        {
            public codeline()
            {
                // Five slots cover the widest block, lsw, which reads four inputs. Blocks that
                // place inputs by anchor write vars[DestinationIndex], so an anchor index must
                // stay below five.
                vars = new string[5];
                var_count = 0;
                swapped = false;
            }
            public string line;
            public string[] vars;
            public int var_count;
            /// <summary>
            /// Set once a statement has been moved during reordering, so it is not moved again and
            /// the sweep ends.
            /// </summary>
            public bool swapped;
        }

        /// <summary>
        /// Commands waiting for the pipe worker. The UI thread enqueues and the worker dequeues,
        /// both under lock(cmd), because Queue&lt;T&gt; is not thread-safe.
        /// </summary>
        Queue<string> cmd = new Queue<string>();
        /// <summary>
        /// Applies link styling after InitializeComponent has built the diagram. It then loads the
        /// lists for the default NEOGSMIP64 type and creates the hidden help window that help mode
        /// shows.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // set some initial properties
            diagram.DiagramLinkStyle.Stroke = new SolidBrush(Color.FromArgb(0x00, 0x34, 0x66));
            diagram.DiagramLinkStyle.HeadStroke = new SolidBrush(Color.FromArgb(0x00, 0x34, 0x66));
            diagram.RoundedLinks = true;
            diagram.RoundedLinksRadius = 8;
            diagram.RoutingOptions.SetDefaultMode();
            diagram.Selection.AllowMultipleSelection = true;
            // Only the hidden combo box index changes here; type stays NEOGSMIP64 until the pipe
            // worker, a new diagram or a loaded file changes it.
            paneltype.SelectedIndex = 0;

            LoadLists(type);

            helpwin = new helpwin();
            helpwin.Hide();
            diagram.ActiveItemHandlesStyle.DashPen = new Pen(Color.Red, 0);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and defines the block palette: every leaf of blockstree carries a
        /// Tag that is the kind key EditNode switches on ('bi', 'and', 'tond', 'monbi', 'mov',
        /// 'reg' and so on), which can differ from the node's Text. It also wires the diagram
        /// events, starts scannertimer at 1000 ms and leaves Write disabled. The 'Zapis skryptu'
        /// item is bound to menuItem2_Click and the about item to menuItem2_Click_2.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Wejście", 3, 3);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Stan wyjścia", 4, 4);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Timer kalendarzowy", 5, 5);
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Analog Input", 0, 0);
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Wilgotność", 2, 2);
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Temperatura", 7, 7);
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("Poziom eCO2", 46, 46);
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("Poziom TVOC", 47, 47);
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Flaga systemowa", 6, 6);
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Stała", 1, 1);
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Roleta Click Up", 49, 49);
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("Roleta Click Close");
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("Wejścia", new System.Windows.Forms.TreeNode[] {
            treeNode1, treeNode2, treeNode3, treeNode4, treeNode5, treeNode6, treeNode7, treeNode8, treeNode9, treeNode10, treeNode11, treeNode12});
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("and");
            System.Windows.Forms.TreeNode treeNode15 = new System.Windows.Forms.TreeNode("nand");
            System.Windows.Forms.TreeNode treeNode16 = new System.Windows.Forms.TreeNode("or");
            System.Windows.Forms.TreeNode treeNode17 = new System.Windows.Forms.TreeNode("nor");
            System.Windows.Forms.TreeNode treeNode18 = new System.Windows.Forms.TreeNode("xor");
            System.Windows.Forms.TreeNode treeNode19 = new System.Windows.Forms.TreeNode("not");
            System.Windows.Forms.TreeNode treeNode20 = new System.Windows.Forms.TreeNode("re");
            System.Windows.Forms.TreeNode treeNode21 = new System.Windows.Forms.TreeNode("fe");
            System.Windows.Forms.TreeNode treeNode22 = new System.Windows.Forms.TreeNode("Funkcje logiczne", new System.Windows.Forms.TreeNode[] {
            treeNode14, treeNode15, treeNode16, treeNode17, treeNode18, treeNode19, treeNode20, treeNode21});
            System.Windows.Forms.TreeNode treeNode23 = new System.Windows.Forms.TreeNode("tond");
            System.Windows.Forms.TreeNode treeNode24 = new System.Windows.Forms.TreeNode("mtod");
            System.Windows.Forms.TreeNode treeNode25 = new System.Windows.Forms.TreeNode("pons");
            System.Windows.Forms.TreeNode treeNode26 = new System.Windows.Forms.TreeNode("tofd");
            System.Windows.Forms.TreeNode treeNode27 = new System.Windows.Forms.TreeNode("blnk");
            System.Windows.Forms.TreeNode treeNode28 = new System.Windows.Forms.TreeNode("tonr");
            System.Windows.Forms.TreeNode treeNode29 = new System.Windows.Forms.TreeNode("setr");
            System.Windows.Forms.TreeNode treeNode30 = new System.Windows.Forms.TreeNode("monobi");
            System.Windows.Forms.TreeNode treeNode31 = new System.Windows.Forms.TreeNode("asyncp");
            System.Windows.Forms.TreeNode treeNode32 = new System.Windows.Forms.TreeNode("lsw");
            System.Windows.Forms.TreeNode treeNode33 = new System.Windows.Forms.TreeNode("Timery", new System.Windows.Forms.TreeNode[] {
            treeNode23, treeNode24, treeNode25, treeNode26, treeNode27, treeNode28, treeNode29, treeNode30, treeNode31, treeNode32});
            System.Windows.Forms.TreeNode treeNode34 = new System.Windows.Forms.TreeNode("cntup", 12, 12);
            System.Windows.Forms.TreeNode treeNode35 = new System.Windows.Forms.TreeNode("cntdown", 11, 11);
            System.Windows.Forms.TreeNode treeNode36 = new System.Windows.Forms.TreeNode("cmpr");
            System.Windows.Forms.TreeNode treeNode37 = new System.Windows.Forms.TreeNode("bus");
            System.Windows.Forms.TreeNode treeNode38 = new System.Windows.Forms.TreeNode("move");
            System.Windows.Forms.TreeNode treeNode39 = new System.Windows.Forms.TreeNode("math");
            System.Windows.Forms.TreeNode treeNode40 = new System.Windows.Forms.TreeNode("register");
            System.Windows.Forms.TreeNode treeNode41 = new System.Windows.Forms.TreeNode("macro");
            System.Windows.Forms.TreeNode treeNode42 = new System.Windows.Forms.TreeNode("Pozostałe", new System.Windows.Forms.TreeNode[] {
            treeNode34, treeNode35, treeNode36, treeNode37, treeNode38, treeNode39, treeNode40, treeNode41});
            System.Windows.Forms.TreeNode treeNode43 = new System.Windows.Forms.TreeNode("Sterowanie wyjściem", 33, 33);
            System.Windows.Forms.TreeNode treeNode44 = new System.Windows.Forms.TreeNode("Uzbrojenie pełne strefy", 36, 36);
            System.Windows.Forms.TreeNode treeNode45 = new System.Windows.Forms.TreeNode("Uzbrojenie nocne strefy", 35, 35);
            System.Windows.Forms.TreeNode treeNode46 = new System.Windows.Forms.TreeNode("Rozbrojenie strefy", 34, 34);
            System.Windows.Forms.TreeNode treeNode47 = new System.Windows.Forms.TreeNode("Grupa rolet", 32, 32);
            System.Windows.Forms.TreeNode treeNode48 = new System.Windows.Forms.TreeNode("Sms", 45, 45);
            System.Windows.Forms.TreeNode treeNode49 = new System.Windows.Forms.TreeNode("Email", 22, 22);
            System.Windows.Forms.TreeNode treeNode50 = new System.Windows.Forms.TreeNode("Push", 26, 26);
            System.Windows.Forms.TreeNode treeNode51 = new System.Windows.Forms.TreeNode("Hint", 23, 23);
            System.Windows.Forms.TreeNode treeNode52 = new System.Windows.Forms.TreeNode("Print", 24, 24);
            System.Windows.Forms.TreeNode treeNode53 = new System.Windows.Forms.TreeNode("Wyjścia", new System.Windows.Forms.TreeNode[] {
            treeNode43, treeNode44, treeNode45, treeNode46, treeNode47, treeNode48, treeNode49, treeNode50, treeNode51, treeNode52});
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.ilsIcons = new System.Windows.Forms.ImageList(this.components);
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.mnuDiagram = new System.Windows.Forms.MenuItem();
            this.mitNew = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mitLoad = new System.Windows.Forms.MenuItem();
            this.mitSave = new System.Windows.Forms.MenuItem();
            this.mnuExport = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.mitExit = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.cxmRightClick = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.cascadeLayout1 = new MindFusion.Diagramming.Layout.CascadeLayout();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.write = new System.Windows.Forms.ToolStripButton();
            this.script = new System.Windows.Forms.ToolStripButton();
            this.exit = new System.Windows.Forms.ToolStripButton();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.paneltype = new System.Windows.Forms.ToolStripComboBox();
            this.ikonki = new System.Windows.Forms.ImageList(this.components);
            this.blocksmall = new System.Windows.Forms.ImageList(this.components);
            this.relayimages = new System.Windows.Forms.ImageList(this.components);
            this.inputicons = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.label = new System.Windows.Forms.ToolStripStatusLabel();
            this.longicons = new System.Windows.Forms.ImageList(this.components);
            this.diagram = new MindFusion.Diagramming.Diagram();
            this.view = new DiagramView();
            this.overview1 = new Overview();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.circuittab = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.zoomControl1 = new MindFusion.Common.WinForms.ZoomControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.scriptmemo = new System.Windows.Forms.RichTextBox();
            this.pipeconnecttask = new System.ComponentModel.BackgroundWorker();
            this.scannertimer = new System.Windows.Forms.Timer(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panel4 = new System.Windows.Forms.Panel();
            this.blockstree = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.manager64pic = new System.Windows.Forms.PictureBox();
            this.managerconnectimage = new System.Windows.Forms.PictureBox();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.circuittab.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.manager64pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.managerconnectimage)).BeginInit();
            this.SuspendLayout();
            // 
            // ilsIcons
            // 
            this.ilsIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ilsIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.ilsIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuDiagram,
            this.menuItem2});
            // 
            // mnuDiagram
            // 
            this.mnuDiagram.Index = 0;
            this.mnuDiagram.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mitNew,
            this.mitLoad,
            this.mitSave,
            this.mnuExport,
            this.menuItem3,
            this.menuItem5,
            this.mitExit});
            this.mnuDiagram.Text = "Diagram";
            // 
            // mitNew
            // 
            this.mitNew.Index = 0;
            this.mitNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4,
            this.menuItem6});
            this.mitNew.Text = "Nowy";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 0;
            this.menuItem4.Text = "NeoGSMIP";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 1;
            this.menuItem6.Text = "NeoGSMIP64";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // mitLoad
            // 
            this.mitLoad.Index = 1;
            this.mitLoad.Text = "Odczyt";
            this.mitLoad.Click += new System.EventHandler(this.mitLoad_Click);
            // 
            // mitSave
            // 
            this.mitSave.Index = 2;
            this.mitSave.Text = "Zapis";
            this.mitSave.Click += new System.EventHandler(this.mitSave_Click);
            // 
            // mnuExport
            // 
            this.mnuExport.Index = 3;
            this.mnuExport.Text = "Zapis skryptu";
            this.mnuExport.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 4;
            this.menuItem3.Text = "Eksport do PDF";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 5;
            this.menuItem5.Text = "-";
            // 
            // mitExit
            // 
            this.mitExit.Index = 6;
            this.mitExit.Text = "Wyjście";
            this.mitExit.Click += new System.EventHandler(this.mitExit_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "O programie";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click_2);
            // 
            // cxmRightClick
            // 
            this.cxmRightClick.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "&Create Annotation";
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.openToolStripButton,
            this.saveToolStripButton,
            this.write,
            this.script,
            this.exit,
            this.helpToolStripButton,
            this.paneltype});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(1360, 39);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newToolStripButton.Image = Properties.Resources._new;
            this.newToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Size = new System.Drawing.Size(36, 36);
            this.newToolStripButton.Text = "&Nowy";
            this.newToolStripButton.ToolTipText = "Nowy diagram";
            this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openToolStripButton.Image = Properties.Resources.open;
            this.openToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.openToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Size = new System.Drawing.Size(36, 36);
            this.openToolStripButton.Text = "&Otwórz plik";
            this.openToolStripButton.ToolTipText = "Odczyt diagramu z pliku";
            this.openToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = Properties.Resources.Save;
            this.saveToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(36, 36);
            this.saveToolStripButton.Text = "&Save";
            this.saveToolStripButton.ToolTipText = "Zapis diagramu do pliku";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // write
            // 
            this.write.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.write.Enabled = false;
            this.write.Image = ((System.Drawing.Image)(resources.GetObject("write.Image")));
            this.write.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.write.Name = "write";
            this.write.Size = new System.Drawing.Size(36, 36);
            this.write.ToolTipText = "Generuje i przesyła skrypt do centrali, wymagane jest polaczenie z NeoGSMIPManger";
            this.write.Click += new System.EventHandler(this.printToolStripButton_Click);
            // 
            // script
            // 
            this.script.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.script.Image = ((System.Drawing.Image)(resources.GetObject("script.Image")));
            this.script.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.script.Name = "script";
            this.script.Size = new System.Drawing.Size(36, 36);
            this.script.Text = "MakeScript";
            this.script.ToolTipText = "Generuje skrypt z diagramu";
            this.script.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // exit
            // 
            this.exit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exit.Image = ((System.Drawing.Image)(resources.GetObject("exit.Image")));
            this.exit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exit.Name = "exit";
            this.exit.Size = new System.Drawing.Size(36, 36);
            this.exit.Text = "Wyjście z programu";
            this.exit.Click += new System.EventHandler(this.toolStripButton2_Click_1);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.CheckOnClick = true;
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("helpToolStripButton.Image")));
            this.helpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Size = new System.Drawing.Size(36, 36);
            this.helpToolStripButton.Text = "He&lp";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // paneltype
            // 
            this.paneltype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.paneltype.Items.AddRange(new object[] {
            "NeoGSMIP",
            "OptimaGSM"});
            this.paneltype.MergeIndex = 0;
            this.paneltype.Name = "paneltype";
            this.paneltype.Size = new System.Drawing.Size(121, 39);
            this.paneltype.Visible = false;
            this.paneltype.DropDown += new System.EventHandler(this.paneltype_DropDown);
            this.paneltype.Click += new System.EventHandler(this.paneltype_Click_1);
            // 
            // ikonki
            // 
            this.ikonki.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ikonki.ImageStream")));
            this.ikonki.TransparentColor = System.Drawing.SystemColors.Control;
            this.ikonki.Images.SetKeyName(0, "aix.png");
            this.ikonki.Images.SetKeyName(1, "const.png");
            this.ikonki.Images.SetKeyName(2, "hx.png");
            this.ikonki.Images.SetKeyName(3, "ix.png");
            this.ikonki.Images.SetKeyName(4, "ox.png");
            this.ikonki.Images.SetKeyName(5, "tkx.png");
            this.ikonki.Images.SetKeyName(6, "sf.png");
            this.ikonki.Images.SetKeyName(7, "tx.png");
            this.ikonki.Images.SetKeyName(8, "blnk.png");
            this.ikonki.Images.SetKeyName(9, "and.png");
            this.ikonki.Images.SetKeyName(10, "cmpr.png");
            this.ikonki.Images.SetKeyName(11, "cntdown.png");
            this.ikonki.Images.SetKeyName(12, "cntrup.png");
            this.ikonki.Images.SetKeyName(13, "fe.png");
            this.ikonki.Images.SetKeyName(14, "monobi.png");
            this.ikonki.Images.SetKeyName(15, "mtod.png");
            this.ikonki.Images.SetKeyName(16, "nand.png");
            this.ikonki.Images.SetKeyName(17, "nor.png");
            this.ikonki.Images.SetKeyName(18, "not.png");
            this.ikonki.Images.SetKeyName(19, "or.png");
            this.ikonki.Images.SetKeyName(20, "pons.png");
            this.ikonki.Images.SetKeyName(21, "re.png");
            this.ikonki.Images.SetKeyName(22, "email.png");
            this.ikonki.Images.SetKeyName(23, "hint.png");
            this.ikonki.Images.SetKeyName(24, "print.png");
            this.ikonki.Images.SetKeyName(25, "none.png");
            this.ikonki.Images.SetKeyName(26, "push.png");
            this.ikonki.Images.SetKeyName(27, "rs.png");
            this.ikonki.Images.SetKeyName(28, "tofd.png");
            this.ikonki.Images.SetKeyName(29, "tond.png");
            this.ikonki.Images.SetKeyName(30, "tonr.png");
            this.ikonki.Images.SetKeyName(31, "xor.png");
            this.ikonki.Images.SetKeyName(32, "roleta.png");
            this.ikonki.Images.SetKeyName(33, "out.png");
            this.ikonki.Images.SetKeyName(34, "disarm.png");
            this.ikonki.Images.SetKeyName(35, "armn.png");
            this.ikonki.Images.SetKeyName(36, "arm.png");
            this.ikonki.Images.SetKeyName(37, "none.png");
            this.ikonki.Images.SetKeyName(38, "bus.png");
            this.ikonki.Images.SetKeyName(39, "mov.png");
            this.ikonki.Images.SetKeyName(40, "async.png");
            this.ikonki.Images.SetKeyName(41, "math.png");
            this.ikonki.Images.SetKeyName(42, "reg.png");
            this.ikonki.Images.SetKeyName(43, "lsw.png");
            this.ikonki.Images.SetKeyName(44, "macro.png");
            this.ikonki.Images.SetKeyName(45, "sms.png");
            this.ikonki.Images.SetKeyName(46, "co2.png");
            this.ikonki.Images.SetKeyName(47, "voc.png");
            this.ikonki.Images.SetKeyName(48, "shtdwn.png");
            this.ikonki.Images.SetKeyName(49, "shtup.png");
            // 
            // blocksmall
            // 
            this.blocksmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.blocksmall.ImageSize = new System.Drawing.Size(16, 16);
            this.blocksmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // relayimages
            // 
            this.relayimages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.relayimages.ImageSize = new System.Drawing.Size(16, 16);
            this.relayimages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // inputicons
            // 
            this.inputicons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.inputicons.ImageSize = new System.Drawing.Size(16, 16);
            this.inputicons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.label});
            this.statusStrip1.Location = new System.Drawing.Point(0, 541);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1360, 22);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // label
            // 
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(60, 17);
            this.label.Text = "Infomacja";
            // 
            // longicons
            // 
            this.longicons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.longicons.ImageSize = new System.Drawing.Size(16, 16);
            this.longicons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // diagram
            // 
            this.diagram.AdjustmentHandlesSize = 10F;
            this.diagram.AllowSelfLoops = false;
            this.diagram.AllowUnanchoredLinks = false;
            this.diagram.AutoAlignDistance = 10F;
            this.diagram.AutoAlignNodes = true;
            this.diagram.AutoHighlightRows = true;
            this.diagram.AutoResize = MindFusion.Diagramming.AutoResize.AllDirections;
            this.diagram.AutoSnapDistance = 10F;
            this.diagram.Bounds = ((System.Drawing.RectangleF)(resources.GetObject("diagram.Bounds")));
            this.diagram.BranchIndicatorSize = 10F;
            this.diagram.CrossingRadius = 5F;
            this.diagram.DefaultShape = MindFusion.Diagramming.Shape.FromId("Rectangle");
            this.diagram.DiagramLinkStyle.ShadowBrush = new MindFusion.Drawing.PathGradientBrush("#FFFFFFFF;#FF008080;0;0;0;0;");
            this.diagram.DiagramStyle.FontSize = 10F;
            this.diagram.EnableLanes = true;
            this.diagram.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.diagram.FreeFormAttractDistance = 5F;
            this.diagram.GridColor = System.Drawing.Color.Silver;
            this.diagram.GridOffsetX = 0F;
            this.diagram.GridOffsetY = 0F;
            this.diagram.GridSizeX = 5F;
            this.diagram.GridSizeY = 5F;
            this.diagram.LinkBaseShape = MindFusion.Diagramming.Shape.FromId("RoundRect");
            this.diagram.LinkBranchIndicator = MindFusion.Diagramming.BranchIndicator.Circle;
            this.diagram.LinkBrush = new MindFusion.Drawing.SolidBrush("#FF00008B");
            this.diagram.LinkCrossings = MindFusion.Diagramming.LinkCrossings.Arcs;
            this.diagram.LinkHandlesStyle = MindFusion.Diagramming.HandlesStyle.Custom;
            this.diagram.LinkHeadShapeSize = 8F;
            this.diagram.LinkHitDistance = 6F;
            this.diagram.LinkMergeIndicator = MindFusion.Diagramming.BranchIndicator.Circle;
            this.diagram.LinkRouter = new MindFusion.Diagramming.GridRouter();
            this.diagram.LinkSegments = ((short)(4));
            this.diagram.LinkShape = MindFusion.Diagramming.LinkShape.Cascading;
            this.diagram.LinksRetainForm = true;
            this.diagram.LinkTextStyle = MindFusion.Diagramming.LinkTextStyle.Center;
            this.diagram.MeasureUnit = System.Drawing.GraphicsUnit.Pixel;
            this.diagram.MergeIndicatorSize = 5F;
            this.diagram.RoundedLinksRadius = 0F;
            this.diagram.RoundRectFactor = 0F;
            this.diagram.RouteLinks = true;
            this.diagram.RoutingOptions.Anchoring = MindFusion.Diagramming.Anchoring.Reassign;
            this.diagram.RoutingOptions.CrossingCost = ((byte)(10));
            this.diagram.RoutingOptions.EndOrientation = MindFusion.Diagramming.Orientation.Horizontal;
            this.diagram.RoutingOptions.EndPointsOffset = 1;
            this.diagram.RoutingOptions.GridSize = 1F;
            this.diagram.RoutingOptions.LengthCost = ((byte)(1));
            this.diagram.RoutingOptions.NodeVicinityCost = ((byte)(10));
            this.diagram.RoutingOptions.NodeVicinitySize = 10F;
            this.diagram.RoutingOptions.StartOrientation = MindFusion.Diagramming.Orientation.Horizontal;
            this.diagram.RoutingOptions.TurnCost = ((byte)(5));
            this.diagram.SelectionOnTop = false;
            this.diagram.ShadowsStyle = MindFusion.Diagramming.ShadowsStyle.ZOrder;
            this.diagram.ShapeHandlesStyle = MindFusion.Diagramming.HandlesStyle.HatchFrame;
            this.diagram.ShapeNodeStyle.Brush = new MindFusion.Drawing.SolidBrush("#FFFFFFFF");
            this.diagram.ShapeNodeStyle.FontFamily = "Arial";
            this.diagram.ShapeNodeStyle.FontSize = 14F;
            this.diagram.ShapeNodeStyle.FontStyle = System.Drawing.FontStyle.Bold;
            this.diagram.ShapeNodeStyle.FontUnit = System.Drawing.GraphicsUnit.Pixel;
            this.diagram.ShapeNodeStyle.ShadowBrush = new MindFusion.Drawing.LinearGradientBrush("360;#FFFFFFFF;#FFA0A0A0;0;0;0;0;");
            this.diagram.ShowAnchors = MindFusion.Diagramming.ShowAnchors.Always;
            this.diagram.ShowDisabledHandles = false;
            this.diagram.ShowGrid = true;
            this.diagram.TableRowHeight = 14F;
            this.diagram.TablesScrollable = true;
            stringFormat1.Alignment = System.Drawing.StringAlignment.Center;
            stringFormat1.FormatFlags = System.Drawing.StringFormatFlags.NoFontFallback;
            stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            stringFormat1.LineAlignment = System.Drawing.StringAlignment.Far;
            stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
            this.diagram.TextFormat = stringFormat1;
            this.diagram.TouchThreshold = 0F;
            this.diagram.Clicked += new System.EventHandler<MindFusion.Diagramming.DiagramEventArgs>(this.diagram_Clicked);
            this.diagram.DrawAdjustmentHandles += new System.EventHandler<MindFusion.Diagramming.DrawItemEventArgs>(this.diagram_DrawAdjustmentHandles_1);
            this.diagram.LinkCreated += new System.EventHandler<MindFusion.Diagramming.LinkEventArgs>(this.diagram_LinkCreated);
            this.diagram.LinkDeleted += new System.EventHandler<MindFusion.Diagramming.LinkEventArgs>(this.diagram_LinkDeleted);
            this.diagram.NodeClicked += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeClicked_2);
            this.diagram.NodeCreated += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeCreated);
            this.diagram.NodeCreating += new System.EventHandler<MindFusion.Diagramming.NodeValidationEventArgs>(this.diagram_NodeCreating);
            this.diagram.NodeDeleted += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeDeleted);
            this.diagram.NodeDoubleClicked += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeDoubleClicked);
            this.diagram.NodeModified += new System.EventHandler<MindFusion.Diagramming.NodeEventArgs>(this.diagram_NodeModified_1);
            this.diagram.ShapeModified += new System.EventHandler<MindFusion.Diagramming.ControlPointEventArgs>(this.diagram_ShapeModified);
            // 
            // view
            // 
            this.view.AllowLinkCursor = System.Windows.Forms.Cursors.Cross;
            this.view.AutoScrollAmount = 10F;
            this.view.ControlMouseAction = MindFusion.Diagramming.ControlMouseAction.SelectNode;
            this.view.Diagram = this.diagram;
            this.view.Dock = System.Windows.Forms.DockStyle.Fill;
            this.view.EnableTabletMode = false;
            this.view.InplaceEditAcceptOnEnter = true;
            this.view.InplaceEditFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.view.LicenseKey = "YOUR-LICENSE-KEY";
            this.view.Location = new System.Drawing.Point(3, 3);
            this.view.MiddleButtonActions = MindFusion.Diagramming.MouseButtonActions.Cancel;
            this.view.Name = "view";
            this.view.RightButtonActions = MindFusion.Diagramming.MouseButtonActions.Pan;
            this.view.Size = new System.Drawing.Size(1121, 466);
            this.view.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.view.TabIndex = 3;
            this.view.Text = "diagramView1";
            this.view.KeyDown += new System.Windows.Forms.KeyEventHandler(this.view_KeyDown);
            this.view.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.view_KeyPress);
            // 
            // overview1
            // 
            this.overview1.DiagramView = this.view;
            this.overview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.overview1.Location = new System.Drawing.Point(0, 627);
            this.overview1.Name = "overview1";
            this.overview1.Size = new System.Drawing.Size(220, 0);
            this.overview1.TabIndex = 2;
            this.overview1.Text = "overview1";
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.splitter1.Location = new System.Drawing.Point(220, 39);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(5, 502);
            this.splitter1.TabIndex = 7;
            this.splitter1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.circuittab);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(225, 39);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1135, 502);
            this.panel2.TabIndex = 8;
            // 
            // circuittab
            // 
            this.circuittab.Controls.Add(this.tabPage1);
            this.circuittab.Controls.Add(this.tabPage2);
            this.circuittab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.circuittab.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.circuittab.Location = new System.Drawing.Point(0, 0);
            this.circuittab.Name = "circuittab";
            this.circuittab.SelectedIndex = 0;
            this.circuittab.Size = new System.Drawing.Size(1135, 502);
            this.circuittab.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.zoomControl1);
            this.tabPage1.Controls.Add(this.view);
            this.tabPage1.Location = new System.Drawing.Point(4, 26);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1127, 472);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Schemat";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // zoomControl1
            // 
            this.zoomControl1.AutoSize = true;
            this.zoomControl1.BackColor = System.Drawing.Color.Transparent;
            this.zoomControl1.Location = new System.Drawing.Point(6, 107);
            this.zoomControl1.Margin = new System.Windows.Forms.Padding(7);
            this.zoomControl1.MinZoomFactor = 30F;
            this.zoomControl1.Name = "zoomControl1";
            this.zoomControl1.Padding = new System.Windows.Forms.Padding(12);
            this.zoomControl1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.zoomControl1.Size = new System.Drawing.Size(67, 234);
            this.zoomControl1.TabIndex = 10;
            this.zoomControl1.Target = this.view;
            this.zoomControl1.TickPosition = MindFusion.Common.WinForms.TickPosition.None;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.scriptmemo);
            this.tabPage2.Location = new System.Drawing.Point(4, 26);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1127, 472);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Skrypt";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // scriptmemo
            // 
            this.scriptmemo.AcceptsTab = true;
            this.scriptmemo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.scriptmemo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scriptmemo.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.scriptmemo.Location = new System.Drawing.Point(3, 3);
            this.scriptmemo.Name = "scriptmemo";
            this.scriptmemo.Size = new System.Drawing.Size(1121, 466);
            this.scriptmemo.TabIndex = 0;
            this.scriptmemo.Text = "";
            // 
            // pipeconnecttask
            // 
            this.pipeconnecttask.WorkerSupportsCancellation = true;
            this.pipeconnecttask.DoWork += new System.ComponentModel.DoWorkEventHandler(this.pipeconnecttask_DoWork);
            // 
            // scannertimer
            // 
            this.scannertimer.Enabled = true;
            this.scannertimer.Interval = 1000;
            this.scannertimer.Tick += new System.EventHandler(this.scannertimer_Tick);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.overview1);
            this.panel3.Controls.Add(this.splitter2);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(220, 502);
            this.panel3.TabIndex = 8;
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter2.Location = new System.Drawing.Point(0, 622);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(220, 5);
            this.splitter2.TabIndex = 1;
            this.splitter2.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.blockstree);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(220, 622);
            this.panel4.TabIndex = 0;
            // 
            // blockstree
            // 
            this.blockstree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.blockstree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockstree.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.blockstree.HideSelection = false;
            this.blockstree.ImageIndex = 0;
            this.blockstree.ImageList = this.ikonki;
            this.blockstree.Indent = 34;
            this.blockstree.ItemHeight = 34;
            this.blockstree.LineColor = System.Drawing.Color.Maroon;
            this.blockstree.Location = new System.Drawing.Point(0, 0);
            this.blockstree.Name = "blockstree";
            treeNode1.ImageIndex = 3;
            treeNode1.Name = "Node3";
            treeNode1.SelectedImageIndex = 3;
            treeNode1.Tag = "bi";
            treeNode1.Text = "Wejście";
            treeNode1.ToolTipText = "Stan wejścia centrali (0/1)";
            treeNode2.ImageIndex = 4;
            treeNode2.Name = "Node0";
            treeNode2.SelectedImageIndex = 4;
            treeNode2.Tag = "oi";
            treeNode2.Text = "Stan wyjścia";
            treeNode2.ToolTipText = "Stan wyjścia centrali (O/1) ";
            treeNode3.ImageIndex = 5;
            treeNode3.Name = "Node5";
            treeNode3.SelectedImageIndex = 5;
            treeNode3.Tag = "tk";
            treeNode3.Text = "Timer kalendarzowy";
            treeNode4.ImageIndex = 0;
            treeNode4.Name = "Node4";
            treeNode4.SelectedImageIndex = 0;
            treeNode4.Tag = "ai";
            treeNode4.Text = "Analog Input";
            treeNode5.ImageIndex = 2;
            treeNode5.Name = "Node1";
            treeNode5.SelectedImageIndex = 2;
            treeNode5.Tag = "hv";
            treeNode5.Text = "Wilgotność";
            treeNode5.ToolTipText = "Wilgotność względna 0-100%";
            treeNode6.ImageIndex = 7;
            treeNode6.Name = "Node0";
            treeNode6.SelectedImageIndex = 7;
            treeNode6.Tag = "tv";
            treeNode6.Text = "Temperatura";
            treeNode6.ToolTipText = "zakres od -55 do 125 st C";
            treeNode7.ImageIndex = 46;
            treeNode7.Name = "Węzeł2";
            treeNode7.SelectedImageIndex = 46;
            treeNode7.Tag = "co2";
            treeNode7.Text = "Poziom eCO2";
            treeNode8.ImageIndex = 47;
            treeNode8.Name = "Węzeł3";
            treeNode8.SelectedImageIndex = 47;
            treeNode8.Tag = "tvc";
            treeNode8.Text = "Poziom TVOC";
            treeNode9.ImageIndex = 6;
            treeNode9.Name = "Node3";
            treeNode9.SelectedImageIndex = 6;
            treeNode9.Tag = "sf";
            treeNode9.Text = "Flaga systemowa";
            treeNode10.ImageIndex = 1;
            treeNode10.Name = "Node0";
            treeNode10.SelectedImageIndex = 1;
            treeNode10.Tag = "const";
            treeNode10.Text = "Stała";
            treeNode11.ImageIndex = 49;
            treeNode11.Name = "Węzeł0";
            treeNode11.SelectedImageIndex = 49;
            treeNode11.Tag = "shtup";
            treeNode11.Text = "Roleta Click Up";
            treeNode12.ImageIndex = 48;
            treeNode12.Name = "Węzeł0";
            treeNode12.SelectedImageKey = "shtdwn.png";
            treeNode12.Tag = "shtdwn";
            treeNode12.Text = "Roleta Click Close";
            treeNode13.ImageKey = "ix.png";
            treeNode13.Name = "Inputs";
            treeNode13.SelectedImageIndex = 3;
            treeNode13.Text = "Wejścia";
            treeNode14.ImageKey = "and.png";
            treeNode14.Name = "andnode";
            treeNode14.SelectedImageKey = "and.png";
            treeNode14.Tag = "and";
            treeNode14.Text = "and";
            treeNode14.ToolTipText = "Iloczyn logiczny";
            treeNode15.ImageKey = "nand.png";
            treeNode15.Name = "Node7";
            treeNode15.SelectedImageKey = "nand.png";
            treeNode15.Tag = "nand";
            treeNode15.Text = "nand";
            treeNode15.ToolTipText = "Iloczyn logiczny zanegowany";
            treeNode16.ImageKey = "or.png";
            treeNode16.Name = "Node8";
            treeNode16.SelectedImageKey = "or.png";
            treeNode16.Tag = "or";
            treeNode16.Text = "or";
            treeNode16.ToolTipText = "Suma logiczna";
            treeNode17.ImageKey = "nor.png";
            treeNode17.Name = "NOR";
            treeNode17.SelectedImageKey = "nor.png";
            treeNode17.Tag = "nor";
            treeNode17.Text = "nor";
            treeNode17.ToolTipText = "Suma logiczna zanegowana";
            treeNode18.ImageKey = "xor.png";
            treeNode18.Name = "Node4";
            treeNode18.SelectedImageKey = "xor.png";
            treeNode18.Tag = "xor";
            treeNode18.Text = "xor";
            treeNode18.ToolTipText = "Alternatywa wykluczjąca";
            treeNode19.ImageKey = "not.png";
            treeNode19.Name = "Node5";
            treeNode19.SelectedImageKey = "not.png";
            treeNode19.Tag = "not";
            treeNode19.Text = "not";
            treeNode19.ToolTipText = "Negacja";
            treeNode20.ImageIndex = 21;
            treeNode20.Name = "Node6";
            treeNode20.SelectedImageKey = "re.png";
            treeNode20.Tag = "re";
            treeNode20.Text = "re";
            treeNode20.ToolTipText = "Zbocze narastające";
            treeNode21.ImageIndex = 13;
            treeNode21.Name = "Node7";
            treeNode21.SelectedImageKey = "fe.png";
            treeNode21.Tag = "fe";
            treeNode21.Text = "fe";
            treeNode21.ToolTipText = "Zbocze opadające";
            treeNode22.ImageKey = "and.png";
            treeNode22.Name = "Logical";
            treeNode22.SelectedImageKey = "and.png";
            treeNode22.Text = "Funkcje logiczne";
            treeNode23.ImageKey = "tond.png";
            treeNode23.Name = "Node9";
            treeNode23.SelectedImageKey = "tond.png";
            treeNode23.Tag = "tond";
            treeNode23.Text = "tond";
            treeNode23.ToolTipText = "Time On Delay , opóźnione załączenie wyjścia";
            treeNode24.ImageKey = "mtod.png";
            treeNode24.Name = "Node10";
            treeNode24.SelectedImageKey = "mtod.png";
            treeNode24.Tag = "mtod";
            treeNode24.Text = "mtod";
            treeNode24.ToolTipText = "Delay Keep On";
            treeNode25.ImageKey = "pons.png";
            treeNode25.Name = "Node14";
            treeNode25.SelectedImageKey = "pons.png";
            treeNode25.Tag = "pons";
            treeNode25.Text = "pons";
            treeNode25.ToolTipText = "Program One Shot, impuls o zadanym czasie";
            treeNode26.ImageKey = "tofd.png";
            treeNode26.Name = "Node10";
            treeNode26.SelectedImageKey = "tofd.png";
            treeNode26.Tag = "tofd";
            treeNode26.Text = "tofd";
            treeNode26.ToolTipText = "Time Off Delay";
            treeNode27.ImageKey = "blnk.png";
            treeNode27.Name = "Node11";
            treeNode27.SelectedImageKey = "blnk.png";
            treeNode27.Tag = "blnk";
            treeNode27.Text = "blnk";
            treeNode27.ToolTipText = "Blinker";
            treeNode28.ImageKey = "tonr.png";
            treeNode28.Name = "Node12";
            treeNode28.SelectedImageKey = "tonr.png";
            treeNode28.Tag = "tonr";
            treeNode28.Text = "tonr";
            treeNode28.ToolTipText = "Retentive On Delay";
            treeNode29.ImageKey = "rs.png";
            treeNode29.Name = "Node13";
            treeNode29.SelectedImageKey = "rs.png";
            treeNode29.Tag = "setr";
            treeNode29.Text = "setr";
            treeNode29.ToolTipText = "Przerzutnik Set Reset";
            treeNode30.ImageKey = "monobi.png";
            treeNode30.Name = "Node14";
            treeNode30.SelectedImageKey = "monobi.png";
            treeNode30.Tag = "monbi";
            treeNode30.Text = "monobi";
            treeNode30.ToolTipText = "Przekaźnik Mono dla (T>0s) i BI dla (T=0s)";
            treeNode31.ImageKey = "async.png";
            treeNode31.Name = "asyncp";
            treeNode31.SelectedImageKey = "async.png";
            treeNode31.Tag = "asyncp";
            treeNode31.Text = "asyncp";
            treeNode31.ToolTipText = "Impulsy regulowane niezaleźnie czasy ON i OFF";
            treeNode32.ImageKey = "lsw.png";
            treeNode32.Name = "lsw";
            treeNode32.SelectedImageKey = "lsw.png";
            treeNode32.Tag = "lsw";
            treeNode32.Text = "lsw";
            treeNode32.ToolTipText = "Prezkaźnik sterowania światłem";
            treeNode33.ImageKey = "tond.png";
            treeNode33.Name = "Timers";
            treeNode33.SelectedImageKey = "tond.png";
            treeNode33.Text = "Timery";
            treeNode34.ImageIndex = 12;
            treeNode34.Name = "Node17";
            treeNode34.SelectedImageIndex = 12;
            treeNode34.Tag = "cntup";
            treeNode34.Text = "cntup";
            treeNode34.ToolTipText = "Licznik zliczający w górę";
            treeNode35.ImageIndex = 11;
            treeNode35.Name = "Node18";
            treeNode35.SelectedImageIndex = 11;
            treeNode35.Tag = "cntdown";
            treeNode35.Text = "cntdown";
            treeNode35.ToolTipText = "Licznik zliczający w dół";
            treeNode36.ImageKey = "cmpr.png";
            treeNode36.Name = "Node20";
            treeNode36.SelectedImageKey = "cmpr.png";
            treeNode36.Tag = "cmpr";
            treeNode36.Text = "cmpr";
            treeNode36.ToolTipText = "Komparator ";
            treeNode37.ImageKey = "bus.png";
            treeNode37.Name = "Node0";
            treeNode37.SelectedImageKey = "bus.png";
            treeNode37.Tag = "bus";
            treeNode37.Text = "bus";
            treeNode37.ToolTipText = "Rozdzielacz sygnału";
            treeNode38.ImageKey = "mov.png";
            treeNode38.Name = "Node0";
            treeNode38.SelectedImageKey = "mov.png";
            treeNode38.Tag = "mov";
            treeNode38.Text = "move";
            treeNode38.ToolTipText = "Przesunięcie zmiennej do rejestru";
            treeNode39.ImageKey = "math.png";
            treeNode39.Name = "Math";
            treeNode39.SelectedImageKey = "math.png";
            treeNode39.Tag = "math";
            treeNode39.Text = "math";
            treeNode39.ToolTipText = "operacja matematyczna";
            treeNode40.ImageKey = "reg.png";
            treeNode40.Name = "Register";
            treeNode40.SelectedImageKey = "reg.png";
            treeNode40.Tag = "reg";
            treeNode40.Text = "register";
            treeNode40.ToolTipText = "Rejestr danych";
            treeNode41.ImageKey = "macro.png";
            treeNode41.Name = "Macro";
            treeNode41.SelectedImageKey = "macro.png";
            treeNode41.Tag = "macro";
            treeNode41.Text = "macro";
            treeNode41.ToolTipText = "Sterowanie makrem (1-4)";
            treeNode42.ImageKey = "cntdown.png";
            treeNode42.Name = "Node16";
            treeNode42.SelectedImageKey = "cntdown.png";
            treeNode42.Text = "Pozostałe";
            treeNode43.ImageIndex = 33;
            treeNode43.Name = "Node24";
            treeNode43.SelectedImageIndex = 33;
            treeNode43.Tag = "seto";
            treeNode43.Text = "Sterowanie wyjściem";
            treeNode43.ToolTipText = "Załącza/wyłącza wyjście centrali";
            treeNode44.ImageIndex = 36;
            treeNode44.Name = "Node32";
            treeNode44.SelectedImageIndex = 36;
            treeNode44.Tag = "armf";
            treeNode44.Text = "Uzbrojenie pełne strefy";
            treeNode44.ToolTipText = "Uzbraja wybraną strefę";
            treeNode45.ImageIndex = 35;
            treeNode45.Name = "Node1";
            treeNode45.SelectedImageIndex = 35;
            treeNode45.Tag = "armn";
            treeNode45.Text = "Uzbrojenie nocne strefy";
            treeNode45.ToolTipText = "Uzbraja wybraną strefę w trybie nocnym";
            treeNode46.ImageIndex = 34;
            treeNode46.Name = "Node33";
            treeNode46.SelectedImageIndex = 34;
            treeNode46.Tag = "disarm";
            treeNode46.Text = "Rozbrojenie strefy";
            treeNode46.ToolTipText = "Rozbraja wybraną strefę";
            treeNode47.ImageIndex = 32;
            treeNode47.Name = "Node34";
            treeNode47.SelectedImageIndex = 32;
            treeNode47.Tag = "shutter";
            treeNode47.Text = "Grupa rolet";
            treeNode47.ToolTipText = "Sterowanie grupą rolet 1-4";
            treeNode48.ImageIndex = 45;
            treeNode48.Name = "Node25";
            treeNode48.SelectedImageIndex = 45;
            treeNode48.Tag = "sms";
            treeNode48.Text = "Sms";
            treeNode48.ToolTipText = "Funkcja wysyłająca sms";
            treeNode49.ImageIndex = 22;
            treeNode49.Name = "Node29";
            treeNode49.SelectedImageIndex = 22;
            treeNode49.Tag = "email";
            treeNode49.Text = "Email";
            treeNode49.ToolTipText = "Funkcja wysyłająca email";
            treeNode50.ImageIndex = 26;
            treeNode50.Name = "Node30";
            treeNode50.SelectedImageIndex = 26;
            treeNode50.Tag = "push";
            treeNode50.Text = "Push";
            treeNode50.ToolTipText = "Funkcja wysyłająca powiadomienie do aplikacji";
            treeNode51.ImageIndex = 23;
            treeNode51.Name = "Node31";
            treeNode51.SelectedImageIndex = 23;
            treeNode51.Tag = "hint";
            treeNode51.Text = "Hint";
            treeNode51.ToolTipText = "Funkcja wyświetlająca napis w panelu TPR (dolna belka)";
            treeNode52.ImageIndex = 24;
            treeNode52.Name = "Node0";
            treeNode52.SelectedImageIndex = 24;
            treeNode52.Tag = "print";
            treeNode52.Text = "Print";
            treeNode52.ToolTipText = "Funkcja wyświetlająca napis w panelu TPR (lista)";
            treeNode53.ImageKey = "out.png";
            treeNode53.Name = "Node21";
            treeNode53.SelectedImageKey = "out.png";
            treeNode53.Text = "Wyjścia";
            this.blockstree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode13,
            treeNode22,
            treeNode33,
            treeNode42,
            treeNode53});
            this.blockstree.PathSeparator = "";
            this.blockstree.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.blockstree.SelectedImageKey = "none.png";
            this.blockstree.ShowNodeToolTips = true;
            this.blockstree.Size = new System.Drawing.Size(220, 622);
            this.blockstree.StateImageList = this.ikonki;
            this.blockstree.TabIndex = 10;
            this.blockstree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.blockstree_AfterSelect_1);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 39);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(220, 502);
            this.panel1.TabIndex = 6;
            // 
            // manager64pic
            // 
            this.manager64pic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.manager64pic.Image = ((System.Drawing.Image)(resources.GetObject("manager64pic.Image")));
            this.manager64pic.Location = new System.Drawing.Point(1315, 0);
            this.manager64pic.Name = "manager64pic";
            this.manager64pic.Size = new System.Drawing.Size(38, 34);
            this.manager64pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.manager64pic.TabIndex = 11;
            this.manager64pic.TabStop = false;
            this.manager64pic.Visible = false;
            // 
            // managerconnectimage
            // 
            this.managerconnectimage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.managerconnectimage.Image = ((System.Drawing.Image)(resources.GetObject("managerconnectimage.Image")));
            this.managerconnectimage.Location = new System.Drawing.Point(1316, 0);
            this.managerconnectimage.Name = "managerconnectimage";
            this.managerconnectimage.Size = new System.Drawing.Size(32, 32);
            this.managerconnectimage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.managerconnectimage.TabIndex = 10;
            this.managerconnectimage.TabStop = false;
            this.managerconnectimage.Visible = false;
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(1360, 563);
            this.Controls.Add(this.manager64pic);
            this.Controls.Add(this.managerconnectimage);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(3000, 2000);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DiagramEditor";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.circuittab.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.manager64pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.managerconnectimage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Asks for confirmation; on No nothing changes, not even the panel type. On Yes it clears
        /// the diagram and restarts all name counters at 1, so the first blocks are again M1, R1,
        /// C1 and E1. It then resets the grid, reloads the lists for the new type and puts back the
        /// description box that ClearAll removed.
        /// </summary>
        private void NewDiagram(PanelHardType typ)
        {
            if (MessageBox.Show("Jesteś pewien?", "Potwierdzenie utworzenia nowego diagramu",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {

                // type must be set before LoadLists so the files for the new panel are read.
                type = typ;
                diagram.ClearAll();
                // The counters are static, so without this reset a new diagram would continue
                // numbering from the old one.
                logic_fun_cntr = 1;
                relay_fun_cntr = 1;
                counter_fun_cntr = 1;
                edge_fun_cntr = 1;
                diagram.GridSizeX = 5;
                diagram.GridSizeY = 5;
                LoadLists(type);
                showInstrctionBox();

            }
        }

        private void mitNew_Click(object sender, EventArgs e)
        {
        }

        private void mitSave_Click(object sender, EventArgs e)
        {
            SaveToFile();
        }

        private void mitLoad_Click(object sender, EventArgs e)
        {
            OpenDiagram();
        }

        private void mitExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Reads each list from a text file in the current working directory, one item per line. An
        /// IOException, including a missing file, shows its message and stops at that file: arrays
        /// read earlier in the branch are updated and the rest keep their previous contents. The
        /// NEOGSMIP branch does not touch envsensorlist or ShuttersList, and BASICGSM reads
        /// nothing.
        /// </summary>
        private void LoadLists(PanelHardType type)
        {
            if (type == PanelHardType.NEOGSMIP)
            {
                try

                {
                    systemflags = File.ReadAllLines("systemflags_n.txt");
                    InputsList = File.ReadAllLines("inputs_n.txt");
                    OutsList = File.ReadAllLines("outs_n.txt");
                    templist = File.ReadAllLines("temps_n.txt");
                    humlist = File.ReadAllLines("hums_n.txt");
                    timerslist = File.ReadAllLines("timers_n.txt");
                    analoginputlist = File.ReadAllLines("analog_n.txt");
                }
                catch (IOException ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            else if (type == PanelHardType.NEOGSMIP64)
            {
                try
                {
                    systemflags = File.ReadAllLines("systemflags_n64.txt");
                    InputsList = File.ReadAllLines("inputs_n64.txt");
                    OutsList = File.ReadAllLines("outs_n64.txt");
                    templist = File.ReadAllLines("temps_n64.txt");
                    humlist = File.ReadAllLines("hums_n64.txt");
                    timerslist = File.ReadAllLines("timers_n64.txt");
                    analoginputlist = File.ReadAllLines("analog_n64.txt");
                    envsensorlist = File.ReadAllLines("envsensors_n64.txt");
                    ShuttersList = File.ReadAllLines("shutters_n64.txt");

                }
                catch (IOException ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }


        }

        private void diagramView1_MouseWheel(object sender, MouseEventArgs e)
        {

            // Integer division of the wheel delta: one notch of 120 adds 3 to ZoomFactor, -120
            // subtracts 3, and any delta whose magnitude is below 40 changes nothing.
            view.ZoomFactor += e.Delta / 40;

        }

        /// <summary>
        /// Runs once the form is shown. It hooks the wheel zoom, scrolls to the origin, adds the
        /// description box and starts the pipe worker, which loops for the life of the process.
        /// Undo is enabled last so the Ctrl+Z/Ctrl+Y keys in view_KeyDown have a history.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            view.MouseWheel += diagramView1_MouseWheel;
            view.ScrollTo(0, 0);
            showInstrctionBox();
            pipeconnecttask.RunWorkerAsync();
            diagram.UndoManager.UndoEnabled=true;

        }

        /// <summary>
        /// Adds a free-text description node at (10,10). Its Tag is the bare string 'text', so
        /// double-click opens in-place editing for it. Because that tag has no ';' fields,
        /// GenerateCode and EnumerateShapesID never match it and EditNode returns early.
        /// </summary>
        private void showInstrctionBox()
        {
            ShapeNode node = new ShapeNode(diagram);

            node.Bounds = new RectangleF(10, 10, 500, 50);
            node.TextBrush = new SolidBrush(Color.Black);
            node.Font = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);

            node.TextFormat.Alignment = StringAlignment.Near;
            node.TextFormat.LineAlignment = StringAlignment.Near;
            node.Text = "Opis:";
            node.Tag = "text";
            node.Brush = new LinearGradientBrush(Color.White, Color.FromArgb(156, 170, 198), 30);
            // Built with the diagram constructor rather than the factory, so it has to be added
            // explicitly.
            diagram.Nodes.Add(node);
        }

        /// <summary>
        /// Returns true for the first node whose Id string equals lan. It selects that node and
        /// shows an error so the user can see the clash. Nodes with a null Id are skipped.
        /// </summary>
        private bool IsDuplicated(string lan)
        {
            bool ret = false;
            foreach (ShapeNode s in diagram.Nodes)
            {
                if (s.Id != null && s.Id.ToString() == lan)
                {
                    MessageBox.Show("Taki bloczek już istnieje", "Błąd");
                    ret = true;
                    s.Selected = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Fills in or edits a block. With create true the kind comes from block_name, for a node
        /// createNode has just added; otherwise it is field 1 of the node's existing Tag. Each case
        /// shows a dialog, then sets the image, Text, Id (the script variable name), anchor
        /// pattern, size and a Tag 'group;kind;param;value'. The group letter decides which
        /// GenerateCode pass emits the block. A cancelled create removes the node; a cancelled edit
        /// leaves it as it was.
        /// </summary>
        private void EditNode(ref ShapeNode node, bool create, string block_name)
        {
            int value = 1;
            string val;
            string tag = "";
            bool cancel = false;
            // Seven empty slots let the timer cases write stags[2] and stags[4] as defaults before
            // any Tag has been parsed.
            string[] stags = new string[] { "", "", "", "", "", "", "" };
            if (create || node.Tag != null)
            {



                if (!create)
                {
                    stags = node.Tag.ToString().Split(';');
                    // Tags without a kind field, such as the description box's 'text', are left
                    // alone.
                    if (stags.Length < 2) { return; }
                    tag = stags[1];
                }
                else
                {
                    tag = block_name;
                }

            }

            switch (tag)
            {
                // The Id is the number itself, so blocks wired to it read the literal value, and
                // reordering skips names that start with a digit. GenerateCode has no 'const'
                // case, so this block yields no statement and no declaration of its own.
                case "const":
                    {
                        constantDialog dlg = new constantDialog();
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {

                            val = dlg.value.ToString();
                            node.Image = Properties.Resources._const;
                            node.Text = val;
                            node.Id = val;
                            node.Tag = "I;" + tag + ";;;"    ;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Resize(66, 80);
                        }
                        else
                        {
                            cancel = true;
                        }
                        break;
                    }

                // Dialog indices are zero-based: picking the third entry gives InputID 2, value 3,
                // name I3 and tag 'I;bi;geti;3', which GenerateCode turns into 'I3=geti(3);'. The
                // duplicate check allows one block per physical input.
                case "bi":
                    {

                        InputDialog dlg = new InputDialog("Wybierz wejście", InputsList);
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            // "D1" means at least one digit, so 12 gives "I12" with no padding.
                            val = "I" + value.ToString("D1");
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.ix;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "I;" + tag + ";geti;" + value.ToString("D1") ;
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }

                        break;
                    }

                // Same pattern as 'bi' for analog inputs: entry n gives AIn and 'AIn=getai(n);'.
                case "ai":
                    {

                        InputDialog dlg = new InputDialog("Wejście analogowe", analoginputlist);

                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            val = "AI" + value.ToString("D1");
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.aix;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "I;" + tag + ";getai;" + value.ToString("D1");
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }

                        break;

                    }

                // Reads the state of a panel output as a variable, On with 'On=geto(n);'. It is
                // separate from the 'seto' block, which drives an output.
                case "oi":
                    {

                        InputDialog dlg = new InputDialog("Wybierz wyjście ", OutsList);
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            val = "O" + value.ToString("D1");
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.ox;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "I;" + tag + ";geto;" + value.ToString("D1");
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }

                        break;
                    }
                // Temperature source tvn, read with gett(n); sensor 2 gives 'tv2=gett(2);'.
                case "tv":
                    {

                        InputDialog dlg = new InputDialog("Wybierz wejście temp. ", templist);
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            val = "tv" + value.ToString("D1");
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.tx;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "I;" + tag + ";gett;" + value.ToString("D1");
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }

                        break;
                    }


                case "hv":
                    {

                        InputDialog dlg = new InputDialog("Wybierz czujnik wilgotności ", humlist);
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            // "D" and "D1" give the same digits for positive numbers, so the name
                            // and the tag agree, for example hv2 and geth(2).
                            val = "hv" + value.ToString("D");
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.hx;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "I;" + tag + ";geth;" + value.ToString("D1");
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }
                        break;
                    }

                // co2 and tvc blocks choose from the same envsensorlist, but their name prefixes
                // differ. Sensor 1 can therefore appear once as co21 and once as tvc1 without a
                // duplicate clash.
                case "co2":
                    {
                        InputDialog dlg = new InputDialog("Wybierz czujnik co2 ", envsensorlist);
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            val = "co2" + value.ToString("D1");
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.co2;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "I;" + tag + ";getco2;" + value.ToString("D1");
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }
                        break;

                    }
                case "tvc":
                    {
                        InputDialog dlg = new InputDialog("Wybierz czujnik tvoc", envsensorlist);
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            val = "tvc" + value.ToString("D1");
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.voc;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "I;" + tag + ";gettvc;" + value.ToString("D1");
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }
                        break;

                    }

                case "tk":
                    {
                        {

                            // Calendar timers are read by name: timer 1 gives tk1 and
                            // 'tk1=getenv("tk1");'.
                            InputDialog dlg = new InputDialog("Wybierz timer", timerslist);
                            if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                            {
                                value = dlg.InputID + 1;
                                val = "tk" + value.ToString("D1");
                                if (IsDuplicated(val) == false)
                                {
                                    node.Image = Properties.Resources.tkx;
                                    node.Text = val;
                                    node.Id = val;
                                    node.Tag = "I;" + tag + ";getenv;\"" + val + "\"";
                                    node.AnchorPattern = clsBLL.CreatePattern(tag);
                                    node.Resize(66, 80);

                                }
                                else
                                {
                                    cancel = true;
                                }
                            }
                            else
                            {
                                cancel = true;
                            }
                            break;

                        }

                    }

                case "shtup":
                case "shtdwn":
                    {

                        // Shutter button inputs use groups SU and SD, so their statements go into
                        // the second, unreordered part of the script, for example
                        // 'SU2=shtclkopen(2);'.
                        string mess = "Wybierz wejście roletowe (podnoszenie)";
                        if (tag == "shtdwn") { mess = "Wybierz wejście roletowe (opuszczanie)"; }

                        InputDialog dlg = new InputDialog(mess, ShuttersList);
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            if (tag == "shtup")
                            {
                                val = "SU" + value.ToString("D1");
                            }
                            else
                            {
                                val = "SD" + value.ToString("D1");
                            }
                            if (IsDuplicated(val) == false)
                            {
                                node.Text = val;
                                node.Id = val;
                                if (tag == "shtup")
                                {
                                    node.Tag = "SU;" + tag + ";shtclkopen;" + value.ToString("D1");
                                    node.Image=Properties.Resources.shtup64;
                                    
                                }
                                else
                                {
                                    node.Tag = "SD;" + tag + ";shtclkclose;" + value.ToString("D1");
                                    node.Image =Properties.Resources.shtdwn64;
                                }
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }
                        break;

                    }
                case "sf":
                    {

                        InputDialog dlg = new InputDialog("Flagi systemowe", systemflags);
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            // The name is the chosen list text itself, and the script reads it
                            // with getenv of that text in quotes.
                            val = dlg.InputItem;
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.sf;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "I;" + tag + ";getenv;\"" + val + "\"";
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);

                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }
                        break;
                    }

                // Comparator in group L: a new one takes the next M number and an edited one keeps
                // its Id. The operator goes in tag field 3 and after the name in Text ('M3 >='),
                // which EnumerateShapesID rebuilds from the tag.
                case "cmpr":
                    {
                        InputDialog dlg = new InputDialog("Warunek logiczny", logiclist);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            if (create)
                            {
                                val = "M" + logic_fun_cntr.ToString("D1");
                            }
                            else
                            {
                                val = (string)node.Id;
                            }
                            // The duplicate check runs only on create, because on edit the node's
                            // own Id would match.
                            if (create == false || IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources.cmpr;
                                node.Text = val + " " + dlg.InputItem;
                                node.Id = val;
                                node.Tag = "L;" + tag + ";cmpr;" + dlg.InputItem;
                                if (create) { logic_fun_cntr++; }

                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 90);
                            }
                            else

                                cancel = true;
                        }
                        else
                            cancel = true;
                        break;
                    }
                case "reg":
                    {
                        // The Id is the register name D1..D16. Later Contains("D") tests treat an
                        // output Id containing D as a register, and GenerateCodeFromDiagram
                        // declares every Id containing D. There is no duplicate check, so the same
                        // register can be placed more than once; its name is deduplicated before
                        // declaration.
                        InputDialog dlg = new InputDialog("Wybór rejestru", registerlist);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                           val= dlg.InputItem;
                            node.Image = Properties.Resources.reg;
                            node.Text = dlg.InputItem;
                            node.Id = val;
                            node.Tag = "M;" + tag + ";reg;" + dlg.InputItem;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Resize(66, 90);

                        }
                        else
                            cancel = true;
                        break;
                    }
                case "math":
                    {
                        // The Id stays empty because the result is written to the register on the
                        // output. The operator is tag field 2, for example 'M;math;+;;'.
                        InputDialog dlg = new InputDialog("Operacja arytmetyczna", mathlist);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {

                        
                        node.Image = Properties.Resources.math;
                        node.Text = dlg.InputItem;
                        node.Id = "";
                        node.Tag = "M;" + tag + ";" + dlg.InputItem + ";;" ;
                        node.AnchorPattern = clsBLL.CreatePattern(tag);
                        node.Resize(66, 100);
                        }
                        else
                            cancel = true;
                        break;
                    }

                case "bus":
                    {
                       

                        // Only creation does anything. Double-clicking an existing bus, or any of
                        // the gates below, changes nothing because they have no parameters.
                        if (create == true)
                        {
                            val = "M" + logic_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.bus;
                            node.Text = val;
                            node.Id = val;
                            node.Resize(40, 100);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "L;" + tag + ";;";
                            logic_fun_cntr++;
                            
                           
                           
                        }
                        break;
                    }
                case "mov":
                    {


                        // The Id stays empty; GenerateCode writes the moved value to the register
                        // connected to the output.
                        if (create == true)
                        {
                            
                            node.Image = Properties.Resources.mov;
                            node.Text = "";
                            node.Id = "";
                            node.Resize(66, 100);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "M;" + tag + ";;";
                            logic_fun_cntr++;
                            
                        }
                        break;
                    }
                case "and":
                    {


                        // Gate tags differ in length. 'L;and;&;;' has five fields, so
                        // EnumerateShapesID later sets Text to 'M1 ' (name, space, empty field 3).
                        // 'L;or' and 'L;not' have two fields and keep the bare name. GenerateCode
                        // builds lines from Text, and the trailing space is stripped when
                        // statements are cleaned.
                        if (create == true)
                        {
                            val = "M" + logic_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.and;
                            node.Text = val;
                            node.Id = val;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "L;" + tag + ";&;;";
                            node.Resize(66, 100);
                            logic_fun_cntr++;
                            
                           
                       }
                        break;
                    }
                case "nand":
                    {


                        if (create == true)
                        {
                            val = "M" + logic_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.nand;
                            node.Text = val;
                            node.Id = val;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "L;" + tag + ";&;;" ;
                            logic_fun_cntr++;
                            node.Resize(66, 100);
                          }
                        break;
                    }
                case "or":
                    {


                        if (create == true)
                        {
                            val = "M" + logic_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.or;
                            node.Text = val;
                            node.Id = val;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "L;" + tag ;
                            logic_fun_cntr++;
                            node.Resize(66, 100);
                           
                       }
                        break;
                    }
                case "nor":
                    {


                        if (create == true)
                        {
                            val = "M" + logic_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.nor;
                            node.Text = val;
                            node.Id = val;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "L;" + tag + ";&;;";
                            logic_fun_cntr++;
                            node.Resize(66, 100);
                          }
                        break;
                    }

                case "xor":
                    {


                        if (create == true)
                        {
                            val = "M" + logic_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.xor;
                            node.Text = val;
                            node.Id = val;
                            node.Resize(66, 90);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "L;" + tag + ";&;;" ;
                            logic_fun_cntr++;
                       }
                        break;
                    }
 
                case "not":
                    {
                        if (create == true)
                        {
                            val = "M" + logic_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.not;
                            node.Text = val;
                            node.Id = val;
                            node.Resize(66, 80);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "L;" + tag;
                            logic_fun_cntr++;
                            
                        }
                        break;
                    }
                case "re":
                    {
                        if (create == true)
                        {
                            // Creation is refused once edge_fun_cntr has reached 39, so edge names
                            // run from E1 to E38. re and fe share the counter.
                            if (edge_fun_cntr == 39)
                            {
                                MessageBox.Show("Przekroczony limit (40) dostępnych przekaźników!", "Błąd", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                cancel = true;
                                break;
                            }
                            val = "E" + edge_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.re;
                            node.Text = val;
                            node.Id = val;
                            node.Resize(66, 80);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "E;" + tag + ";&;;";
                            edge_fun_cntr++;
                            
                        }
                        break;
                    }
                case "fe":
                    {
                        if (create == true)
                        {
                            if (edge_fun_cntr == 39)
                            {
                                MessageBox.Show("Przekroczony limit (40) dostępnych przekaźników!", "Błąd", MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                cancel = true;
                                break;
                            }
                            val = "E" + edge_fun_cntr.ToString("D1");
                            node.Image = Properties.Resources.fe;
                            node.Text = val;
                            node.Id = val;
                            node.Resize(66, 80);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "E;" + tag + ";&;;";
                            edge_fun_cntr++;
                            
                        }

                        break;
                    }

                case "tond":
                case "mtod":
                case "pons":
                case "tofd":
                case "blnk":
                case "tonr":
                case "monbi":
                case "lsw":

                    {
                        cancel = false;
                        // Creation is refused when relay_fun_cntr has reached 20, leaving R1 to
                        // R19 for the kinds in this case. asyncp makes the same check, and setr
                        // advances the same counter.
                        if (create && relay_fun_cntr == 20)
                        {
                            MessageBox.Show("Przekroczony limit (20) dostępnych przekaźników!", "Błąd", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            cancel = true;
                            break;
                        }
                        value = 1;
                        stags[0] = ""; stags[1] = ""; stags[2] = "s";
                        // A freshly created node has no Tag, so the dialog opens with 1 and unit
                        // 's'. On edit, field 3 holds the time and field 2 the unit.
                        if (node.Tag != null)
                        {//pobranie wartosci czasu i jednostki z istniejacego parent tag`a
                            stags = node.Tag.ToString().Split(';');
                            value = Convert.ToInt32(stags[3]);

                        }
                        Numbox dlg = new Numbox("Podaj czas załączenia (ON)", value, stags[2]);
                        if (dlg.ShowDialog() == DialogResult.OK)//przycisk zatwierdz dialog
                        {
                            if (create == true)
                            {
                                val = "R" + relay_fun_cntr.ToString("D1");//wylicza nazwe zmiennej przekaźnika
                            }
                            else
                            {//pobranie nazwy ze sparsowanego retekstu przekaźnika
                                // On edit the name is the first word of Text, for example 'R4'
                                // from 'R4 5s'.
                                if (node.Text != null)
                                {
                                    stags = node.Text.Split(' ');

                                }
                                val = stags[0];
                            }


                            value = dlg.Value();//wpisana wartosc czasu załączenia przekaźnika
                            // Millisecond times are raised to at least 100 and rounded to the
                            // nearest 100: 40 becomes 100, 149 gives (199/100)*100 = 100, and 150
                            // gives 200. Other units are stored as entered.
                            if (dlg.Unit() == "ms")
                            {//Minimalny czas to 100ms
                                if (value < 100)
                                {
                                    value = 100;
                                }
                                else
                                {
                                    value = ((value + 50) / 100) * 100;
                                }
                            }


                            // Text 'R1 5s' and tag 'R;tond;s;5' carry the same data;
                            // EnumerateShapesID rebuilds the text from fields 3 and 2.
                            node.Text = val + " " + value.ToString("D") + dlg.Unit();
//nazwa rozklada sie na nazwa i czas i jednostke                                             
                            node.Id = val;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "R;" + tag + ";" + dlg.Unit() + ";" + value.ToString("D");
                           
                            
                            node.Resize(66, 105);
                            switch (tag)
                            {
                                case "mtod": node.Image = Properties.Resources.mtod; break;
                                case "pons": node.Image = Properties.Resources.pons; break;
                                case "tond": node.Image = Properties.Resources.tond; break;
                                case "tofd": node.Image = Properties.Resources.tofd; break;
                                case "blnk": node.Image = Properties.Resources.blnk; break;
                                case "tonr": node.Image = Properties.Resources.tonr; break;
                                case "monbi": node.Image = Properties.Resources.monbi; break;
                                case "lsw": node.Image = Properties.Resources.lsw; break;

                                default: break;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }

                        // Cancelling a new timer does not use up a number.
                        if (create == true && cancel == false)
                        {
                            relay_fun_cntr++;
                            
                        }
                        break;
                    }

                // Pulse generator with separate ON and OFF times. Its tag has six fields, for
                // example 'R;asyncp;ms;300;s;2' for 300 ms on and 2 s off, and its text is 'R2
                // 300ms 2s'.
                case "asyncp":
                    {
                        int onvalue = 1;
                        int offvalue = 1;
                        cancel = false;
                        if (create && relay_fun_cntr == 20)
                        {
                            MessageBox.Show("Przekroczony limit(20) dostępnych przekaźników!", "Błąd", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            cancel = true;
                            break;
                        }
                        stags[0] = ""; stags[1] = ""; stags[2] = "s"; stags[4] = "s";
                        if (node.Tag != null)
                        {//pobranie wartosci czasu i jednostki z istniejacego parent tag`a
                            // On edit, fields 3 and 5 seed the two times and fields 2 and 4 the
                            // units.
                            stags = node.Tag.ToString().Split(';');
                            onvalue = Convert.ToInt32(stags[3]);
                            offvalue = Convert.ToInt32(stags[5]);
                        }
                      
                        DualNumBox dlg_dual = new DualNumBox("Podaj czasy załączenia (ON) i przerwy (OFF)", onvalue, stags[2], offvalue, stags[4]);
                        if (dlg_dual.ShowDialog() == DialogResult.OK)//przycisk zatwierdz dialog
                        {
                            if (create == true)
                            {
                                val = "R" + relay_fun_cntr.ToString("D1");//wylicza nazwe zmiennej przekaźnika
                            }
                            else
                            {//pobranie nazwy ze sparsowanego retekstu przekaźnika
                                if (node.Text != null)
                                {
                                    stags = node.Text.Split(' ');

                                }
                                val = stags[0];
                            }


                            // Both times get the same 100 ms floor and rounding as the single-time
                            // relays, so an ON of 250 ms becomes 300.
                            int onvalue_=dlg_dual.ValueOn() ;//wpisana wartosc czasu załączenia przekaźnika
                            if (dlg_dual.UnitOn() == "ms")
                            {//Minimalny czas to 100ms
                                if (onvalue_ < 100)
                                {
                                    onvalue_ = 100;
                                }
                                else
                                {
                                    onvalue_ = ((onvalue_ + 50) / 100) * 100;
                                }
                            }

                            int offvalue_=dlg_dual.ValueOff() ;//wpisana wartosc czasu przerwy przekaźnika
                            if (dlg_dual.UnitOff() == "ms")
                            {//Minimalny czas to 100ms
                                if (offvalue_ < 100)
                                {
                                    offvalue_ = 100;
                                }
                                else
                                {
                                    offvalue_ = ((offvalue_ + 50) / 100) * 100;
                                }
                            }


                            node.Image = Properties.Resources.async;
                            node.Text = val + " " + onvalue_.ToString("D") + dlg_dual.UnitOn()+" "+offvalue_.ToString("D")+dlg_dual.UnitOff();
//nazwa rozklada sie na nazwa i czas i jednostke                                             
                            node.Id = val;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "R;" + tag + ";" + dlg_dual.UnitOn() + ";" + onvalue_.ToString("D")
                                + ";" + dlg_dual.UnitOff() + ";" + offvalue_.ToString("D") ;
                           
                            
                            node.Resize(66, 105);

                        }
                        else
                        {
                            cancel = true;
                        }

                        if (create == true && cancel == false)
                        {
                            relay_fun_cntr++;
                         }
                        break;
                    }


                // Set/reset flip-flop with no parameters and no dialog. Its tag 'R;setr;;' has
                // four fields, so EnumerateShapesID renders its text as 'R1 ' with nothing after
                // the space.
                case "setr":
                    {
                        if (create == true)
                        {
                            val = "R" + relay_fun_cntr.ToString("D1");
                            node.Text = val;
                            node.Id = val;

                            node.Resize(66, 85);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "R;" + tag + ";;";
                           
                            node.Image = Properties.Resources.rs;
                            relay_fun_cntr++;
                            
                        }
                        break;
                    }
                case "cntup":
                case "cntdown":
                    {
                        stags[0] = ""; stags[1] = ""; stags[2] = ""; stags[3] = "";
                        // Up and down counters share counter_fun_cntr; creation is refused at 10,
                        // so names run from C1 to C9.
                        if (create && counter_fun_cntr == 10)
                        {
                            MessageBox.Show("Przekroczony limit (10) dostępnych liczników!", "Błąd", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            cancel = true;
                            break;
                        }
                        // The dialog starts at 10 for a new counter, or at the stored limit (field
                        // 3) on edit. A limit of 25 gives tag 'C;cntup;;25' and text 'C1 25'.
                        value = 10;
                        if (node.Tag != null)
                        {//pobranie wartosci granicznej z istniejacego parent tag`a
                            stags = node.Tag.ToString().Split(';');
                            value = Convert.ToInt32(stags[3]);
                        }

                        Numbox dlg = new Numbox("Podaj wartość graniczną licznika", value,"");
                        if (dlg.ShowDialog() == DialogResult.OK)//przycisk zatwierdz dialog
                        {
                            value=dlg.value ;
                            if (create == true)
                            {
                                val = "C" + counter_fun_cntr.ToString("D1");//wylicza nazwe zmiennej licznika
                            }
                            else
                            {//pobieram nazwe licznika z tekstu bloczka
                                if (node.Text != null)
                                {
                                    stags = node.Text.Split(' ');
                                }
                                val = stags[0];
                            }

                            node.Text = val + " " + dlg.value.ToString("D");
                            node.Id = val;
                            node.Resize(66, 105);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "C;" + tag + ";;" + dlg.value.ToString("D");
                            
                            if (tag == "cntup")
                            {
                                node.Image = Properties.Resources.cntrup;
                            }
                            else node.Image = Properties.Resources.cntdown;
                        }
                        
                        else
                        { cancel = true; }

                        if (create == true && cancel == false)
                        {
                            
                            counter_fun_cntr++;
                        }
                        break;
                    }

                case "seto":
                    {

                        // Output control block. Its Id O_n lets the duplicate check allow only one
                        // block per output. Its group O sends 'seto(n,input);' to the second part
                        // of the script.
                        InputDialog dlg = new InputDialog("Wybierz wyjście ", OutsList);//do wyboru numer wyjscia centrali
                        if (dlg.ShowDialog() == DialogResult.OK) //przycisk OK został nacisnięty
                        {
                            value = dlg.InputID + 1;
                            val = "O_" + value.ToString("D1");
                            if (IsDuplicated(val) == false)
                            {
                                node.Image = Properties.Resources._out;
                                node.Text = val;
                                node.Id = val;
                                node.Tag = "O;" + tag + ";seto;" + value.ToString("D1");
                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Resize(66, 80);
                                
                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                        }

                        break;
                    }

                case "sms":
                    {
                        // Tag field 2 onward is dlg.message with dlg.addresses appended directly
                        // after it. GenerateCode splits the tag on ';' and puts only field 2 into
                        // the quoted sms(...) argument.
                        NotifyBox dlg = new NotifyBox("Wiadomość Sms", node.Text, true);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            node.TextBrush = new SolidBrush(Color.DarkOrange);
                            node.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                            node.TextFormat.Alignment = StringAlignment.Center;
                            node.TextFormat.LineAlignment = StringAlignment.Center;
                            node.ImageAlign = ImageAlign.TopLeft;
                            node.Image = Properties.Resources.sms;
                            node.Text = dlg.message;
                            node.Tag = "O;" + tag + ";" + dlg.message + dlg.addresses;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Resize(300, 60);
                        }
                        else
                            cancel = true;
                        break;
                    }
                case "email":
                    {
                        // Same tag layout as sms, with email(...) in the script.
                        NotifyBox dlg = new NotifyBox("Wiadomość Email", node.Text, true);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            node.TextBrush = new SolidBrush(Color.DarkOrange);
                            node.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                            node.TextFormat.Alignment = StringAlignment.Center;
                            node.TextFormat.LineAlignment = StringAlignment.Center;
                            node.Image = Properties.Resources.email;
                            node.Text = dlg.message;
                            node.Tag = "O;" + tag + ";" + dlg.message + dlg.addresses;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Resize(300, 60);
                        }
                        else
                            cancel = true;
                        break;
                    }

                case "hint":
                    {
                        // The tag ends with ';', so field 2 is the whole message, unless the
                        // message itself contains ';', which would cut it short in the script.
                        NotifyBox dlg = new NotifyBox("Komunikat Hint na TPR4", node.Text, false);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            node.TextBrush = new SolidBrush(Color.DarkOrange);
                            node.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                            node.TextFormat.Alignment = StringAlignment.Center;
                            node.TextFormat.LineAlignment = StringAlignment.Center;
                            node.Image = Properties.Resources.hint;
                            node.ImageAlign = ImageAlign.TopLeft;
                            node.Text = dlg.message;
                            node.Tag = "O;" + tag + ";" + dlg.message + ";";
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Resize(300, 60);
                        }

                        else
                            cancel = true;
                        break;

                    }

                case "print":
                    {
                        NotifyBox dlg = new NotifyBox("Komunikat Print na TPR4", node.Text, false);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            node.TextBrush = new SolidBrush(Color.DarkOrange);
                            node.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                            node.TextFormat.Alignment = StringAlignment.Center;
                            node.TextFormat.LineAlignment = StringAlignment.Center;
                            node.Image = Properties.Resources.print;
                            node.Text = dlg.message;
                            node.Tag = "O;" + tag + ";" + dlg.message + ";";
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Resize(300, 60);
                        }
                        else
                            cancel = true;
                        break;


                    }

                case "push":
                    {
                        // The push tag ends at the message, giving three fields when the message
                        // has no ';'.
                        NotifyBox dlg = new NotifyBox("Wiadomość typu Push", node.Text, false);
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            node.TextBrush = new SolidBrush(Color.DarkOrange);
                            node.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                            node.TextFormat.Alignment = StringAlignment.Center;
                            node.TextFormat.LineAlignment = StringAlignment.Center;
                            node.Image = Properties.Resources.push;
                            node.Text = dlg.message;
                            node.Tag = "O;" + tag + ";" + dlg.message;
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Resize(300, 60);
                        }
                        else
                            cancel = true;
                        break;

                    }

                case "armf":
                case "armn":
                case "disarm":
                    {
                        string mess;
                        int sectorsnumber;
                        // Zone blocks accept 1..4 on NEOGSMIP64 and 1..2 otherwise. value is still
                        // 1 here, so the dialog opens at 1. Choosing 2 for 'armf' gives text 's:2'
                        // and tag 'O;armf;;2', emitted as 'if(X==1){ARMF(2);};'.
                        if (type == PanelHardType.NEOGSMIP64)
                        {
                            mess = "Wybierz numer strefy 1-4";
                            sectorsnumber = 4;
                        }
                        else
                        {
                            mess = "Wybierz numer strefy 1-2";
                            sectorsnumber = 2;
                        }
                        Numbox dlg = new Numbox(mess, value, "");
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            value = dlg.value;

                            // A number outside 1..sectorsnumber cancels, as Anuluj does.
                            if (value > sectorsnumber || value < 1)
                            {
                                cancel = true;
                                break;
                            }
                            if (tag == "armf")
                            {
                                node.Image = Properties.Resources.arm;
                            }
                            else if (tag == "disarm")
                            {
                                node.Image = Properties.Resources.disarm;
                            }
                            else node.Image = Properties.Resources.armn;

                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Text = "s:" + value.ToString("D1");
                            node.Resize(60, 80);
                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "O;" + tag + ";;" + value.ToString("D1");
                            ;
                        }
                        else
                        {
                            cancel = true;
                        }

                        break;



                    }

                case "shutter":
                    {

                        // Shutter group 1..4 in group G: group 2 gives tag 'G;shutter;;2' and text
                        // G2. Numbers out of range cancel, the same as the dialog's cancel button.
                        value = 1;
                        Numbox dlg = new Numbox("Podaj numer grupy rolet (1-4)", value, "");

                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            value = dlg.value;

                            if ((value > 4) || (value < 1))
                            {
                                cancel = true;
                                break;
                            }

                            node.Image = Properties.Resources.roleta;

                            node.AnchorPattern = clsBLL.CreatePattern(tag);
                            node.Tag = "G;" + tag + ";;" + value.ToString("D1");
                            ;
                            node.Text = "G" + value.ToString("D1");
                            node.Resize(60, 90);

                            node.AnchorPattern = clsBLL.CreatePattern(tag);



                        }
                        else
                        {
                            cancel = true;
                        }
                        break;

                    }
                case "macro":
                    {
                        //Makro dostępne tylko w wesji NeoGSMIP64
                        if (type == PanelHardType.NEOGSMIP64)
                        {
                            // Macro number 1..4 with Id and text N1..N4 in group N. For other
                            // panel types the new block is removed and the status bar says why.
                            value = 1;
                            Numbox dlg = new Numbox("Podaj numer makra (1-4)", value, "");

                            if (dlg.ShowDialog() == DialogResult.OK)
                            {
                                value = dlg.value;

                                if ((value > 4) || (value < 1))
                                {
                                    cancel = true;
                                    break;
                                }

                                node.Image = Properties.Resources.macro;

                                node.AnchorPattern = clsBLL.CreatePattern(tag);
                                node.Tag = "N;" + tag + ";;" + value.ToString("D1");
                                ;
                                node.Text = "N" + value.ToString("D1");
                                node.Id = node.Text;
                                node.Resize(64, 90);

                                node.AnchorPattern = clsBLL.CreatePattern(tag);



                            }
                            else
                            {
                                cancel = true;
                            }
                        }
                        else
                        {
                            cancel = true;
                            label.Text = "Dostępne tylko dla NeoGSMIP64";
                           
                        }
                    }
                        break;

                default: break;

            }// switch funkcji

            // Only new nodes are removed on cancel, since createNode's factory call had already
            // added them to the diagram.
            if (cancel == true && create == true)
            {
                diagram.Nodes.Remove(node);
            }



        }       //end of EditNode

        //tworzenie wezla w diagramie
        private void createNode(string name, string Tag, float x, float y)
        {


            // Creates a 66x78 node at the clicked point, with a red bold caption under a
            // top-centred image. It then hands the node to EditNode in create mode, with name as
            // the block kind key.
            ShapeNode node = diagram.Factory.CreateShapeNode(x, y, 66, 78);
            node.TextBrush = new SolidBrush(Color.Red);
            node.Font = new Font("Arial", 18, FontStyle.Bold, GraphicsUnit.Pixel);
            node.TextFormat.Alignment = StringAlignment.Center;
            node.TextFormat.LineAlignment = StringAlignment.Far;

            node.ImageAlign = ImageAlign.TopCenter;
            node.EnabledHandles = AdjustmentHandles.All;
          

            EditNode(ref node, true, name);

            node.Transparent = true;
            // After editing, handles are limited to moving, so placed blocks keep the size
            // EditNode gave them.
            node.EnabledHandles = AdjustmentHandles.Move;
            

        }

        private void diagram_Clicked(object sender, DiagramEventArgs e)
        {
            // Right-clicking the diagram while a palette leaf with a Tag is selected drops that
            // block at the cursor; category nodes have no Tag and drop nothing. Any other button
            // clears the palette selection, so later right-clicks stop dropping blocks.
            if (e.MouseButton == MouseButtons.Right)//kliknieciie prawym kursorem przy zaznaczonym wezle w drzewiastym menu
            {
                var node = blockstree.SelectedNode;

                if (node != null && node.IsSelected && node.Tag != null)
                {
                    string btag = node.Tag.ToString();
                    string name = node.Text;
                    createNode(btag, name, e.MousePosition.X, e.MousePosition.Y);
                }


            }
            else
            {
                blockstree.SelectedNode = null;
            }



        }

   
            
       

        //szukanie zmiennej na liscie var
        public bool IsVarPresent(ref List<codeline> list, string lan, int toindex)
        {

            // Searches the first toindex statements for lan as a substring of the line, so it also
            // matches longer names that contain it.
            for (int i = 0; i < toindex; i++)
            {
                if (list[i].line.IndexOf(lan) >= 0) { return true; }
            }
            return false;
        }



        //generuje listę zmiennych
        public bool GenerateCode(string group, ref List<codeline> list)
        {
            // One pass per tag group: each node whose tag group equals group is checked for its
            // links and becomes one codeline in list, and assigned names go into vars. The first
            // error selects the node, shows a message and returns false, leaving list partly
            // filled. timer_fun_cntr, ncnt and ncounter are local, so instance numbers passed to
            // tond, edge, cntup and so on restart at 0 in each pass and follow node order.
            string[] atag;
            int timer_fun_cntr = 0, ncnt = 0, nswitch = 0, ncounter = 0;
            // Gates build at most four source terms here, so a fifth incoming link would throw
            // IndexOutOfRangeException; cline.vars has five slots.
            string[] source_terms = new string[4];
            bool incorrect = false;
            foreach (ShapeNode s in diagram.Nodes)
            {

                codeline cline = new codeline();

                if (s.Tag != null)
                {
                    //break up the tag into pieces. 0: group, 1:func name

                    atag = s.Tag.ToString().Split(';');
                    // Links are read before the group test because the duplicate-anchor check
                    // below applies to every tagged node in every pass, so a clash anywhere
                    // already stops the first (I) pass.
                    DiagramLinkCollection incommingconnectors = s.IncomingLinks;
                    DiagramLinkCollection outcommingconnectors = s.OutgoingLinks;

                    //Sprawdz czy do wejsc danego bloczka jest wiecej niz jedno połaczenie
                    if (CheckIncommingConnections(incommingconnectors))
                    {
                        MessageBox.Show("Połączenia pomiędzy bloczkami są niekompletne lub niepoprawne !", "Błąd generowania skryptu",
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        s.Selected = true;
                        return false;
                    }

                    // Exact match on field 0, so 'SU' and 'SD' are separate groups and the
                    // description box's 'text' never matches.
                    if ((atag.GetLength(0) >= 1) && (atag[0] == group))
                    {
                        //sprawdz czy podlaczenie jest poprawne na wstepie (liczba wejsc)
                        if (clsBLL.IsBoxProperlyLinked(s, atag[1], incommingconnectors.Count, outcommingconnectors.Count) == false)
                        {

                            MessageBox.Show("Połączenia pomiędzy bloczkami są niekompletne lub niepoprawne !", "Błąd generowania skryptu",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            s.Selected = true;
                            return false;
                        }

                        switch (atag[1])
                        {
                            case "bi":
                            case "oi":
                            case "ai":
                            case "tk":
                            case "sf":
                            case "tv":
                            case "hv":
                            case "tvc":
                            case "co2":
                            case "shtup":
                            case "shtdwn":
                                {
                                    // Source blocks assign the reading to their own name, for
                                    // example 'I3=geti(3);'. They have no inputs, so var_count
                                    // stays 0 and reordering never moves them.
                                    cline.line=s.Text + "=" + atag[2] + "(" + atag[3] + ");";
                                    vars.Add(s.Text);
                                    list.Add(cline);
                                break;
                                }

                            // Joins the incoming Ids in link order with '&': inputs I1 and I2 into
                            // M1 give 'M1=I1&I2;'. Each Id is also stored in cline.vars so
                            // reordering can place this line after their assignments.
                            case "and":
                                {
                                    cline.line = s.Text + "=";
                                    cline.var_count=incommingconnectors.Count;
                                    for (int i = 0; i < (incommingconnectors.Count); i++)
                                    {
                                        var block = incommingconnectors[i].Origin;
                                        if (i == incommingconnectors.Count - 1)
                                        { source_terms[i] = (block.Id) + ";"; }
                                        else { source_terms[i] = (block.Id) + "&"; }
                                        cline.vars[i]=(String)block.Id;
                                        cline.line = cline.line + source_terms[i];
                                    }
                                    list.Add(cline);
                                    vars.Add(s.Text);
                                break;

                                }
                             case "nand":
                                {
                                    // Same as 'and', wrapped in '!(...)': 'M2=!(I1&I2);'.
                                    cline.line  = s.Text + "=!(";
                                    cline.var_count=incommingconnectors.Count;
                                    for (int i = 0; i < (incommingconnectors.Count); i++)
                                    {
                                        var block = incommingconnectors[i].Origin;
                                        if (i == incommingconnectors.Count - 1)
                                        { source_terms[i] = (block.Id) + ");"; }
                                        else { source_terms[i] = (block.Id) + "&"; }
                                        cline.vars[i]=(String)block.Id;
                                        cline.line = cline.line + source_terms[i];
                                    }
                                    list.Add(cline);
                                    vars.Add(s.Text);
                                    break;
                                }
                              case "or":
                                {
                                    // '|' between terms: 'M3=I1|I2;'.
                                    cline.line = s.Text + "=";
                                    cline.var_count=incommingconnectors.Count;
                                    for (int i = 0; i < (incommingconnectors.Count); i++)
                                    {
                                        var block = incommingconnectors[i].Origin;
                                        if (i == incommingconnectors.Count - 1)
                                        { source_terms[i] = (block.Id) + ";"; }
                                        else { source_terms[i] = (block.Id)+ "|"; }
                                        cline.vars[i]=(String)block.Id;
                                        cline.line = cline.line + source_terms[i];
                                    }
                                    list.Add(cline);
                                    vars.Add(s.Text);
                                    break;
                                   
                                }
                            case "nor":
                                {
                                    // Negated or: 'M4=!(I1|I2);'.
                                    cline.line = s.Text + "=!(";
                                    cline.var_count=incommingconnectors.Count;
                                    for (int i = 0; i < (incommingconnectors.Count); i++)
                                    {
                                        var block = incommingconnectors[i].Origin;
                                        if (i == incommingconnectors.Count - 1)
                                        { source_terms[i] = (block.Id) + ");"; }
                                        else { source_terms[i] = (block.Id) + "|"; }
                                        cline.vars[i]=(String)block.Id;
                                        cline.line = cline.line + source_terms[i];
                                    }
                                    vars.Add(s.Text);
                                    list.Add(cline);
                                    break;
                                }
                            case "xor":
                                {
                                    vars.Add(s.Text);
                                    // '^' between terms: 'M5=I1^I2;'.
                                    cline.line = s.Text + "=";
                                    cline.var_count=incommingconnectors.Count;
                                    for (int i = 0; i < (incommingconnectors.Count); i++)
                                    {
                                        var block = incommingconnectors[i].Origin;
                                        if (i == incommingconnectors.Count - 1)
                                        { source_terms[i] = (block.Id) + ";"; }
                                        else { source_terms[i] = (block.Id) + "^"; }
                                        cline.vars[i]=(String)block.Id;
                                        cline.line = cline.line + source_terms[i];
                                    }
                                    list.Add(cline);
                                    break;
                                }
                            case "not":
                                {
                                    vars.Add(s.Text);
                                    // Uses the first incoming link only: 'M6=!I1;'.
                                    cline.line = s.Text + "=!";
                                    cline.var_count=1;
                                    var block = incommingconnectors[0].Origin;
                                    source_terms[0] = (block.Id) + ";";
                                    cline.vars[0]=(String)block.Id;
                                    cline.line = cline.line + source_terms[0];
                                    list.Add(cline);
                                    break;
                                }
                            case "reg":
                                {
                                    // Emits 'D1=X;' only for exactly one incoming link from a
                                    // block with a non-empty Id. Math and move blocks have empty
                                    // Ids and write the register themselves, so a register fed by
                                    // them produces no line here.
                                    if (incommingconnectors.Count == 1)
                                    {
                                        cline.line = s.Text + "=";
                                        var block = incommingconnectors[0].Origin;
                                        source_terms[0] = (block.Id) + ";";
                                        cline.vars[0]=(String)block.Id;
                                        if ((String)block.Id != "")
                                        {
                                            cline.line = cline.line + source_terms[0];
                                            list.Add(cline);
                                            vars.Add(s.Text);
                                        }
                                    }

                                    break;
                                }
                            case "bus":
                                {
                                    // Copies its single input: 'M7=I1;'.
                                    cline.line = s.Text + "=";
                                    cline.var_count=1;
                                    var block = incommingconnectors[0].Origin;
                                    source_terms[0] = (block.Id) + ";";
                                    cline.vars[0]=(String)block.Id;
                                    cline.line = cline.line + source_terms[0];
                                    list.Add(cline);
                                    vars.Add(s.Text);
                                    break;
                                }

                            case "mov":
                                {
                                    int incc;
                                    string destvar = "";
                                    // Input anchor 1 is the enable and anchor 0 the value. With an
                                    // output register D3 the result is 'if(EN==1) {D3=X;};'. The
                                    // output must be a node whose Id contains 'D'.
                                    var block = incommingconnectors[0].Origin;
                                    incc=incommingconnectors[0].DestinationIndex;
                                    cline.vars[incc]=(String)block.Id;
                                    block = incommingconnectors[1].Origin;
                                    incc = incommingconnectors[1].DestinationIndex;
                                    cline.vars[incc] = (String)block.Id;
                                    cline.var_count = 2;
                                    if (outcommingconnectors.Count == 1)
                                    {
                                        block = outcommingconnectors[0].Destination;
                                        destvar = (String)block.Id;
                                        if (destvar.Contains("D"))
                                        {
                                            cline.line = "if(" + cline.vars[1] + "==1) {" + destvar + "=" + cline.vars[0] + ";};";
                                        }
                                        else
                                        {
                                            MessageBox.Show("Do wyjścia bloczka Move musi być podłączony bloczek Register", "Błąd generowania skryptu",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            s.Selected = true;
                                            return false;
                                        }
                                    }
                                    list.Add(cline);
                                    vars.Add(destvar);
                                    break;
                                }
                            case "seto":
                                {

                                    // Drives panel output n from its input: 'seto(3,M1);'. No
                                    // variable is declared.
                                    var block = incommingconnectors[0].Origin;
                                    var input = (block.Id).ToString ();
                                    cline.line = "seto(" + atag[3] + "," + input + ");";
                                    list.Add(cline);
                                    break;
                                }

                            case "sms":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    // Fires only while the input is 1: 'if(M1==1)
                                    // {sms("text");};'. The four blocks below differ only in the
                                    // called function.
                                    cline.line = "if(" + (block.Id).ToString() + "==1) {sms(\"" + atag[2] + "\");};";
                                    list.Add(cline);
                                    break;
                                }
                            case "push":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    cline.line = "if(" + (block.Id).ToString() + "==1) {push(\"" + atag[2] + "\");};";
                                    list.Add(cline);
                                    break;
                                }
                            case "email":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    cline.line = "if(" + (block.Id).ToString() + "==1) {email(\"" + atag[2] + "\");};";
                                    list.Add(cline);
                                    break;
                                }

                            case "hint":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    cline.line = "if(" + (block.Id).ToString() + "==1) {hint(\"" + atag[2] + "\");};";
                                list.Add(cline);
                                break;
                                }

                            case "print":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    cline.line = "if(" + (block.Id).ToString() + "==1) {print(\"" + atag[2] + "\");};";
                                    list.Add(cline);
                                    break;
                                }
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
                                {
                                    DiagramNode block;
                                    int incc;
                                    // Inputs are placed by the anchor they reach
                                    // (DestinationIndex). lsw reads up to four and defaults
                                    // missing ones to '0'. The other kinds take two; a single link
                                    // must reach anchor 0, and anchor 1 then reads '0', while a
                                    // single link on anchor 1 is rejected.
                                    if (atag[1] == "lsw")
                                    {
                                        cline.vars[0] = "0"; cline.vars[1] = "0";
                                        cline.vars[2] = "0"; cline.vars[3] = "0";
                                        for (int i = 0; i < incommingconnectors.Count; i++)
                                        {
                                            block = incommingconnectors[i].Origin;
                                            incc = incommingconnectors[i].DestinationIndex;
                                            cline.vars[incc] = (String)block.Id;

                                        }
                                    }
                                    else
                                    {
                                        if (incommingconnectors.Count == 2)
                                        {

                                            block = incommingconnectors[0].Origin;
                                            incc = incommingconnectors[0].DestinationIndex;
                                            cline.vars[incc] = (String)block.Id;
                                            block = incommingconnectors[1].Origin;
                                            incc = incommingconnectors[1].DestinationIndex;
                                            cline.vars[incc] = (String)block.Id;
                                        }
                                        else
                                        if (incommingconnectors[0].DestinationIndex == 1) { incorrect = true; }
                                        else
                                        {
                                            block = incommingconnectors[0].Origin;
                                            cline.vars[0] = (String)block.Id;
                                            cline.vars[1] = "0";
                                        }
                                    }


                                    if (incorrect)
                                    {
                                        MessageBox.Show("Niepoprawne połączenie przekaźnika (" + atag[1] + ")!", "Błąd generowania skryptu",
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        s.Selected = true;
                                        return false;
                                    }
                                    cline.var_count = 2;//ilosc zmiennych
                                    string time4sc = "";
                                    // Unit codes passed to the panel: ms=0, s=1, m=2, h=3.
                                    if (atag[2] == "ms") { time4sc = "0"; }
                                    else if (atag[2] == "s") {  time4sc              = "1"; }
                                    else if (atag[2] == "m") {  time4sc              = "2"; }
                                    else if (atag[2] == "h") {  time4sc              = "3"; }
                                    if (atag[1] == "asyncp")
                                    {
                                        {
                                            string time4sc_2 = "";
                                            if (atag[4] == "ms") { time4sc_2 = "0"; }
                                            else if (atag[4] == "s") {  time4sc_2          = "1"; }
                                            else if (atag[4] == "m") {  time4sc_2          = "2"; }
                                            else if (atag[4] == "h") {  time4sc_2          = "3"; }
                                            // Example: a 300 ms on / 2 s off generator that is the
                                            // second R block in this pass becomes
                                            // 'R2=asyncp(1,I1,0,300,2,0,1);'.
                                            cline.line = s.Id + "=" + atag[1] + "(" + timer_fun_cntr.ToString() + "," + cline.vars[0] + "," + cline.vars[1] + "," + atag[3] + "," + atag[5] + "," + time4sc + "," + time4sc_2 +");";
                                        }
                                     } else if (atag[1] == "setr")
                                    {
                                        // setr has no time, and its last argument is fixed at 1.
                                        cline.line = s.Id + "=" + atag[1] + "(" + timer_fun_cntr.ToString() + "," + cline.vars[0] + "," + cline.vars[1] + ",1);";
                                    }
                                    else if (atag[1] == "lsw")
                                    {
                                        cline.line = s.Id + "=" + atag[1] + "(" + timer_fun_cntr.ToString() + "," + cline.vars[0] + "," + cline.vars[1] + ","+cline.vars[2] +"," +cline.vars[3] +","+ atag[3] + "," + time4sc + ");";
                                    }
                                    
                                    else
                                    {
                                        // Example: a tond shown as 'R1 5s', fed by I1 on anchor 0
                                        // and first in the pass, gives 'R1=tond(0,I1,0,5,1);'.
                                        cline.line = s.Id + "=" + atag[1] + "(" + timer_fun_cntr.ToString() + "," + cline.vars[0] + "," + cline.vars[1] + "," + atag[3] + "," + time4sc + ");";
                                    }
                                    // Every block in this case takes the next instance index,
                                    // whatever its kind.
                                    timer_fun_cntr++;
                                    vars.Add((String)s.Id);
                                    list.Add(cline);
                                    break;
                                }

                            case "cmpr":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    int incc = incommingconnectors[0].DestinationIndex;
                                    cline.vars[incc] = (String)block.Id;
                                    block = incommingconnectors[1].Origin;
                                    incc = incommingconnectors[1].DestinationIndex;
                                    cline.vars[incc] = (String)block.Id;
                                    cline.var_count = 1;
                                    // Anchor 0 is the left operand and anchor 1 the right:
                                    // 'if(I1>=tv1){M3=1;} else {M3=0;};#M3'. The ' else ' keeps
                                    // the spaces when lines are cleaned, and the '#' tail is cut
                                    // off after reordering. var_count is 1, so only the left
                                    // operand affects ordering.
                                    cline.line = "if(" + cline.vars[0] + atag[3]  + cline.vars[1]+ "){"+s.Id + "=1;} else {"+s.Id + "=0;};#"+ s.Id;
                                    timer_fun_cntr++;
                                    vars.Add((string)s.Id);
                                    list.Add(cline);
                                    break;
                                }
                            case "re":
                            case "fe":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    cline.vars[0] = (String)block.Id;
                                    cline.var_count = 1;
                                    if (atag[1] == "re")
                                    {
                                        // ncnt numbers edge detectors from 0 in this pass; the
                                        // second argument is 1 for rising and 0 for falling:
                                        // 'E1=edge(0,1,I1);'.
                                        cline.line = s.Text + "=edge(" + ncnt.ToString() + ",1," + cline.vars[0] + ");";
                                    }
                                    else
                                    {
                                        cline.line = s.Text + "=edge(" + ncnt.ToString() + ",0," + cline.vars[0] + ");";
                                    }
                                    ncnt++;
                                    vars.Add(s.Text);
                                    list.Add(cline);
                                    break;
                                }
                            case "cntup":
                            case "cntdown":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    int incc = incommingconnectors[0].DestinationIndex;
                                    cline.vars[incc] = (String)block.Id;
                                    block = incommingconnectors[1].Origin;
                                    incc = incommingconnectors[1].DestinationIndex;
                                    cline.vars[incc] = (String)block.Id;
                                    cline.var_count = 2;
                                    // Anchors 0 and 1 feed the first two inputs and field 3 is the
                                    // limit: 'C1=cntup(0,I1,I2,25);'.
                                    cline.line = s.Id + "=" + atag[1] + "(" + ncounter.ToString() + "," + cline.vars[0] + "," + cline.vars[1] + "," + atag[3] + ");";
                                    ncounter++;
                                    vars.Add((string)s.Id);
                                    list.Add(cline);
                                    break;
                                }

                            case "armf":
                            case "armn":
                            case "disarm":
                                {
                                    var block = incommingconnectors[0].Origin;
                                    var input = (block.Id).ToString();
                                    // The kind is upper-cased for the call:
                                    // 'if(M1==1){ARMF(2);};'.
                                    cline.line = "if(" + input + "==1){" + atag[1].ToUpper() + "(" + atag[3] + ");};";

                                    list.Add(cline);
                                    break;
                                }
                            case "shutter":
                                {
                                    // Three links fill vars by anchor. With two, the first must
                                    // not be on anchor 1; the second link, whatever anchor it
                                    // reaches, becomes the third argument and the middle one reads
                                    // '0'. One link is rejected. Result: 'shutter(2,a,0,b);'.
                                    if (incommingconnectors.Count == 3)
                                    {
                                        for (int i = 0; i < (incommingconnectors.Count); i++)
                                        {
                                            var block = incommingconnectors[i].Origin;
                                            int incc = incommingconnectors[i].DestinationIndex;
                                            cline.vars[incc] = (String)block.Id;
                                        }
                                    }
                                    else
                                    {
                                        if ((incommingconnectors[0].DestinationIndex == 1) || (incommingconnectors.Count == 1))
                                        {
                                            MessageBox.Show("Niepoprawne połączenie przekaźnika rolety!", "Błąd generowania skryptu",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            s.Selected = true;
                                            return false;
                                        }
                                        else
                                        {
                                            var block = incommingconnectors[0].Origin;
                                            cline.vars[0] = (String)block.Id;
                                            cline.vars[1] = "0";
                                            block = incommingconnectors[1].Origin;
                                            cline.vars[2] = (String)block.Id;
                                        }
                                    }
                                    cline.line = atag[1] + "(" + atag[3] + "," + cline.vars[0] + "," + cline.vars[1] + "," + cline.vars[2] + ");";
                                    nswitch++;
                                    list.Add(cline);

                                    
                                    break;
                                }
                            case "math":
                                {

                                    // The result goes to the register on the first outgoing link,
                                    // whose name is added to vars for declaration.
                                    DiagramNode outblock = outcommingconnectors[0].Destination;
                                    string opvar = (String)outblock.Id;

                                    if (incommingconnectors.Count == 3)
                                    {
                                        for (int i = 0; i < (incommingconnectors.Count); i++)
                                        {
                                            var block = incommingconnectors[i].Origin;
                                            int incc = incommingconnectors[i].DestinationIndex;
                                            cline.vars[incc] = (String)block.Id;
                                        }
                                        cline.var_count = 3;
                                        if (opvar.Contains("D"))
                                        {
                                            // With three links, anchor 2 is the enable: 'if(EN==1)
                                            // {D1=a+b;};'.
                                            cline.line = "if(" + cline.vars[2] + "==1) {" + outblock.Id + "=" + cline.vars[0] + atag[2] + cline.vars[1] + ";};";
                                        }
                                        else
                                        {
                                            MessageBox.Show("Do wyjścia bloczka Math musi być podłączony bloczek Register", "Błąd generowania skryptu",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            s.Selected = true;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        if ((incommingconnectors[0].DestinationIndex == 1) || (incommingconnectors.Count == 1))
                                        {
                                            MessageBox.Show("Niepoprawne połączenia bloczka Math!", "Błąd generowania skryptu",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            s.Selected = true;
                                            return false;
                                        }
                                        else
                                        {
                                            var block = incommingconnectors[0].Origin;
                                            int incc = incommingconnectors[0].DestinationIndex;
                                            cline.vars[incc] = (String)block.Id;
                                            block = incommingconnectors[1].Origin;
                                            incc = incommingconnectors[1].DestinationIndex;
                                            cline.vars[incc] = (String)block.Id;
                                            if (opvar.Contains("D"))
                                            {
                                                // With two links the assignment is unconditional:
                                                // 'D1=a+b;'.
                                                cline.line = outblock.Id + "=" + cline.vars[0] + atag[2] + cline.vars[1] + ";";
                                            }
                                            else
                                            {
                                                MessageBox.Show("Do wyjścia bloczka Math musi być podłączony bloczek Register", "Błąd generowania skryptu",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                s.Selected = true;
                                                return false;
                                            }
                                        }
                                    }
                                    vars.Add(opvar);
                                    list.Add(cline);
                                    break;

                                }

                            case "macro":
                                {
                                    // Two links are placed by anchor, or one on anchor 0 with '0'
                                    // for the second.
                                    if (incommingconnectors.Count == 2)
                                    {
                                        for (int i = 0; i < (incommingconnectors.Count); i++)
                                        {
                                            var block = incommingconnectors[i].Origin;
                                            int incc = incommingconnectors[i].DestinationIndex;
                                            cline.vars[incc] = (String)block.Id;
                                        }
                                    }
                                    else
                                    {
                                        if ((incommingconnectors[0].DestinationIndex == 1))
                                        {
                                            MessageBox.Show("Niepoprawne połączenie bloczka makro!", "Błąd generowania skryptu",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            s.Selected = true;
                                            return false;
                                        }
                                        else
                                        {
                                            var block = incommingconnectors[0].Origin;
                                            cline.vars[0] = (String)block.Id;
                                            cline.vars[1] = "0";
                                        }
                                    }
                                    if (outcommingconnectors.Count == 1)
                                    {
                                        // With one outgoing link the result is assigned,
                                        // 'N1=macro(1,a,0);'; otherwise the call stands alone.
                                        cline.line = (s.Text) + "=" + atag[1] + "(" + atag[3] + "," + cline.vars[0] + "," +cline.vars[1] + ");";
                                        vars.Add(s.Text);
                                    }
                                    else { cline.line = atag[1] + "(" + atag[3] + "," + cline.vars[0] + "," + cline.vars[1] + ");"; }
                                    list.Add(cline);
                                }
                                break;

                            default: break;

                        }//switch funkcji
                     

                    }

                }
            }
            return true;
        }

        private void diagram_NodeCreating(object sender, NodeValidationEventArgs e)
        {
            // Vetoes nodes drawn with the mouse. Blocks enter only through code: createNode, the
            // description box, loading and pasting.
            e.Cancel = true;
        }

        private void diagram_NodeDoubleClicked(object sender, NodeEventArgs e)
        {
            // The description box opens in-place text editing; any other node goes to EditNode in
            // edit mode, where kinds without parameters do nothing.
            var node = e.Node as ShapeNode;

            if (node != null)
            {

                if (string.Equals(node.Tag.ToString(), "text"))
                { view.BeginEdit(node); }//inplace edit bloku TEXT
                else
                {
                    //Edit the node
                    EditNode(ref node, false, "");
                }

            }

        }

        private void diagram_ShapeModified(object sender, ControlPointEventArgs e)
        {
            // Reroutes every link after a shape change.
            diagram.RouteAllLinks();
        }

        private void diagram_NodeModified(object sender, NodeEventArgs e)
        {
            diagram.RouteAllLinks();
        }

        //Main procedure
        //Generating list of variables and multiline operations
        public bool GenerateCodeFromDiagram(ref int scriptlenght)
        {

            // Passes run in the order I, L, R, C, E, M into declist, then G, N, O, SU, SD into
            // multilinelist, and the nested ifs stop at the first failing pass. declist is
            // cleaned, reordered so a statement follows those that assign its inputs, and written
            // out; multilinelist follows in generation order. Declarations, a main() loop wrapper,
            // the limit of 100 names and the per-type size limit complete the script. scriptlenght
            // receives the length of code_source.
            List<codeline> declist = new List<codeline>();   //lista wykorzystywana do obliczen ,zawiera wszystkie zmienne i linie kodu
            List<codeline> multilinelist = new List<codeline>();//tablica wielolinijkowa
            vars = new List<string>();


            source_vars = "";
            source = "";
            vars.Clear();//lista zmiennych
            //Generating variables
            if (GenerateCode("I", ref declist))
                if (GenerateCode("L", ref declist))
                    if (GenerateCode("R", ref declist))
                        if (GenerateCode("C", ref declist))
                            if (GenerateCode("E", ref declist))
                                if (GenerateCode("M", ref declist))
                                    if (GenerateCode("G", ref multilinelist))
                                        if (GenerateCode("N", ref multilinelist))
                                            if (GenerateCode("O", ref multilinelist))
                                                if (GenerateCode("SU", ref multilinelist))
                                                    if (GenerateCode("SD", ref multilinelist))
                                                    {

                                                        int len = declist.Count;
                                                        string line;
                                                        for (int i = 0; i < len; i++)
                                                        {
                                                            String tmp = declist[i].line;
                                                            // Spaces are removed except in lines containing '
                                                            // else ', which are the comparator lines that need
                                                            // them.
                                                            if (tmp.Contains(" else ") == false)
                                                            {
                                                                line = tmp.Replace(" ", "");
                                                            }
                                                            else
                                                                line = tmp;
                                                            declist[i].line = line;
                                                            declist[i].swapped = false;
                                                        }
                                                        // A single sweep (n < 1). Each statement not yet
                                                        // moved has every non-numeric input name X looked up
                                                        // as 'X=' in the later lines, taking the first later
                                                        // match per name. The largest of these indices is
                                                        // where the statement goes.
                                                        for (int n = 0; n < 1; n++)
                                                        {
                                                            int swaps = 0;
                                                            for (int i = 0; i < len; i++)
                                                            {
                                                                codeline cline = declist[i];
                                                                int foundFirstIndex = -1;
                                                                if (cline.swapped == false)
                                                                {
                                                                    for (int j = 0; (j < cline.var_count); j++)
                                                                    {
                                                                        if ((cline.vars[j] != "") && (!Char.IsDigit(cline.vars[j][0])))
                                                                        {
                                                                            String find = cline.vars[j] + "=";

                                                                            for (int k = i; k < len; k++)
                                                                            {
                                                                                if ((declist[k].line.IndexOf(find) >= 0) && (k > i))
                                                                                {
                                                                                    if (k > foundFirstIndex)
                                                                                    { foundFirstIndex = k; }
                                                                                    break;
                                                                                }

                                                                            }


                                                                        }
                                                                    }



                                                                }
                                                                // RemoveAt shifts the later lines up by one, so
                                                                // inserting at foundFirstIndex lands just after the
                                                                // defining line. Example: [M1=M2&I1; , M2=!I2;]
                                                                // gives foundFirstIndex 1 and becomes [M2=!I2; ,
                                                                // M1=M2&I1;]. i is stepped back so the line that
                                                                // slid into slot i gets checked, and swapped stops
                                                                // any line from moving twice.
                                                                if (foundFirstIndex > 0)
                                                                {
                                                                    declist.RemoveAt(i);
                                                                    cline.swapped = true;
                                                                    declist.Insert(foundFirstIndex, cline);
                                                                    swaps++;
                                                                    i = i - 1;

                                                                }
                                                            }
                                                        }

                                                        foreach (codeline cline in declist)
                                                        {
                                                            {
                                                                // Drops the '#Id' tail of comparator lines, then
                                                                // strips spaces from any such line without ' else '.
                                                                string[] tmp = cline.line.Split('#');
                                                                if (tmp.Length > 1)
                                                                {
                                                                    cline.line = tmp[0];
                                                                    if (cline.line.Contains(" else ") == false)
                                                                    {
                                                                        cline.line = cline.line.Replace(" ", "");
                                                                    }

                                                                }
                                                            }
                                                            source = source + cline.line + "\r";
                                                        }
                                                        //pobranie zmiennych z node.Id do tablicy zmiennych
                                                        foreach (ShapeNode s in diagram.Nodes)
                                                        {

                                                            // Every node Id containing 'D' is declared, so
                                                            // registers appear even when no statement assigns
                                                            // them.
                                                            string str = (string)s.Id;
                                                            if (str != null)
                                                            {
                                                                if (str.Contains("D"))
                                                                {
                                                                    vars.Add(str);
                                                                }
                                                            }

                                                        }
                                                        //sortowanie zmiennych
                                                        vars.Sort();
                                                        // After sorting, equal names are adjacent; removing
                                                        // the first of each equal pair leaves one copy of
                                                        // each name.
                                                        int num = 0;
                                                        while (num < (vars.Count - 1))
                                                        {
                                                            if (vars[num] == vars[num + 1])
                                                            {
                                                                vars.RemoveAt(num);
                                                            }
                                                            else
                                                                num++;
                                                        }

                                                        // More than 100 distinct names aborts generation.
                                                        if (vars.Count > 100)
                                                        {
                                                            MessageBox.Show("Przekroczona maksymalna liczba zmiennych (100)", "Błąd generowania skryptu",
                                                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                            return false;
                                                        }

                                                        //generowanie zmiennych
                                                        foreach (string tmp in vars)
                                                        {
                                                            // Names of one character or less, such as the empty
                                                            // name from a move with no output, get no
                                                            // declaration.
                                                            if (tmp.Length > 1)
                                                            {
                                                                source_vars = source_vars + "int " + tmp + ";\r";
                                                            }
                                                        }
                                                        //tablica wielolinijkowa
                                                        foreach (codeline cline in multilinelist)
                                                        {
                                                            source = source + cline.line + "\r";
                                                        }
                                                        // Closes the while(1) and main() blocks opened on
                                                        // the next line, giving declarations, then 'main()',
                                                        // '{', 'while(1){', the statements and finally '};'
                                                        // '};', each separated by '\r'.
                                                        source =source+ "};\r};";
                                                        source_vars = source_vars + "main()\r{\rwhile(1){\r" + source;

                                                        //Replacement of underscores in names with spaces
                                                        code_source = source_vars.Replace('_', ' ');
                                                        scriptlenght = code_source.Length;


                                                        // The limits are compared against the character
                                                        // length of code_source: over 4095 on NEOGSMIP64 or
                                                        // 2047 on NEOGSMIP fails, and BASICGSM has no limit
                                                        // here.
                                                        if (type == PanelHardType.NEOGSMIP64 && scriptlenght > 0xfff)
                                                        {
                                                            MessageBox.Show("Przekroczony rozmiar skryptu >4095 bajtów", "Błąd generowania skryptu",
                                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                            return false;
                                                        }

                                                        if (type == PanelHardType.NEOGSMIP && scriptlenght > 0x7ff)
                                                        {
                                                            MessageBox.Show("Przekroczony rozmiar skryptu >2047 bajtów", "Błąd generowania skryptu",
                                                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                            return false;
                                                        }
                                                        return true;
                                                    }

            //else w przypadku jakiegokolwiek bledu wykonywanego w GenerateCode

            return false;
        }
        //generowanie skryptu i zapis do pliku txt
        private void menuItem2_Click(object sender, EventArgs e)
        {
            // Generates first, so errors appear before the save dialog, then writes source_vars
            // with its underscores intact to the chosen text file, starting in the executable's
            // folder.
            int script_len = 0;
            sfd.FileName = "script.txt";
            sfd.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            sfd.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            if (GenerateCodeFromDiagram(ref script_len))
            {
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    File.WriteAllText(sfd.FileName, source_vars);

                }
            }
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// While help mode is on, palette selections and node clicks open the help window for the
        /// block kind, and middle-click rotation is skipped.
        /// </summary>
        private bool helpmode;
        helpwin helpwin;

        /// <summary>
        /// The button has CheckOnClick, so its checked look follows helpmode. Leaving help mode
        /// hides the help window, and the cursor shows the current mode.
        /// </summary>
        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            helpmode = !helpmode;
            if (helpmode == false)
            { helpwin.Hide(); }
            if (helpmode == true)
            {

                Form.ActiveForm.Cursor = System.Windows.Forms.Cursors.Help;
            }
            else
            {
                Form.ActiveForm.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }


        /// <summary>
        /// One request/reply exchange on the local named pipe 'diagrampipe'. It waits up to 1 s to
        /// connect, sends lname as ASCII, reads at most 1000 bytes and decodes the buffer into
        /// lista. It returns false on timeout or an empty read, leaving lista unchanged.
        /// </summary>
        bool ReadVariableList(string lname, ref string lista)
        {
            bool connect = false;
            byte[] buffer;

            buffer = new byte[3000];
            using (var pipeClient = new NamedPipeClientStream("diagrampipe"))
            {
                try
                {
                    pipeClient.Connect(1000);
                }
                catch (TimeoutException)
                {
                    pipeClient.Close();
                    return false;
                }
                var toServerBuffer = Encoding.ASCII.GetBytes(lname);

                pipeClient.Write(toServerBuffer, 0, toServerBuffer.Length);

                var len = pipeClient.Read(buffer, 0, 1000);
                if (len > 0)
                {
                    lista = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                    connect = true;
                }


                pipeClient.Close();
            }
            return connect;
        }
        //komunikacja za pomoca potoku z NeoGSMIPManager ,wywolanie za pomocą komendy
        public string SendCommand(string command)
        {
            // Opens a new connection to 'diagrampipe' on every call, so each command is a single
            // request with a single reply. It waits up to 3 s, sends the command as ASCII and
            // reads at most 3000 bytes. A timeout or an IOException during the exchange yields an
            // empty string, which the pipe worker treats as a lost connection.
            byte[] buffer;

            buffer = new byte[8000];
            string ret = "";
            using (var pipeClient = new NamedPipeClientStream("diagrampipe"))
            {
                try
                {
                    pipeClient.Connect(3000);
                }
                catch (TimeoutException)
                {
                    pipeClient.Close();
                    return "";
                }
                var toServerBuffer = Encoding.ASCII.GetBytes(command);
                try
                {
                    pipeClient.Write(toServerBuffer, 0, toServerBuffer.Length);
                    var len = pipeClient.Read(buffer, 0, 3000);
                    if (len > 0)
                    {
                        ret = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                    }
                }
                catch (System.IO.IOException)
                {
                    ret = "";
                    pipeClient.Close();
                }
                pipeClient.Close();

            }
            return ret;
        }

        /// <summary>
        /// Set only inside the worker's Invoke block, so it changes on the UI thread, where the
        /// timer, Write and the new-diagram handlers read it.
        /// </summary>
        bool Mconnected = false;
        /// <summary>
        /// Runs for the life of the process, one iteration per second. Queued commands go first and
        /// their replies are discarded; only when the queue is empty is 'ID' sent and its reply
        /// interpreted. Invoke blocks the worker until the UI thread has applied the result.
        /// </summary>
        private void pipeconnecttask_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string result = "";
            string command = "";
            while (true)
            {
                System.Threading.Thread.Sleep(1000);//połączenie pipe raz na sekundę
                if (cmd.Count > 0)
                {
                    // Dequeue happens under the same lock the Write button uses to enqueue.
                    lock (cmd) { command = cmd.Dequeue(); }
                    result = SendCommand(command);

                }
                else
                {
                    result = SendCommand("ID");
                    // The status, the panel type and the lists belong to the window's thread.
                    Invoke((MethodInvoker)delegate
                    {
                        // Reply matching ignores case. A reported type that differs from the
                        // current one switches type and reloads the lists without touching the
                        // open diagram.
                        if (String.Compare(result, "NeoGSMIP", true) == 0)
                        {
                            Mconnected = true;
                            label.Text = "Połączono z NeoGSMIPManager, centrala NeoGSMIP";
                            if (type != PanelHardType.NEOGSMIP)
                            {
                                type = PanelHardType.NEOGSMIP;
                                LoadLists(type);

                            }
                        }

                        if (String.Compare(result, "NeoGSMIP64", true) == 0)
                        {
                            Mconnected = true;
                            label.Text = "Połączono z NeoGSMIPManager64, centrala NeoGSMPIP64";
                            if (type != PanelHardType.NEOGSMIP64)
                            {
                                type = PanelHardType.NEOGSMIP64;
                                LoadLists(type);

                            }
                        }
                        else if (String.Compare(result, "NOCOMM", true) == 0)
                        {
                            label.Text = "Brak połączenia z centralą.";
                            Mconnected = false;

                        }
                        else if (result == "")
                        {
                            // The disconnect message appears only on the change from connected to
                            // disconnected; other unknown replies leave the state as it is.
                            if (Mconnected) { label.Text = "Rozłączono z NeoGSMIPManger"; }
                            Mconnected = false;

                        }
                    });
                }

            }

        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Clearing the selection first means that, on error, only the block GenerateCode
            // selects is highlighted.
            diagram.Selection.Clear();
            GenerateScript(false);
        }

        //GENEROWANIE SKRYPTU 
        public bool GenerateScript(bool send_to_panel)
        {
            int len = 0;

            // On success it switches to the script tab and shows code_source with its length; on
            // failure it empties the script view.
            if (GenerateCodeFromDiagram(ref len))
            {
                circuittab.SelectedIndex = 1;
                scriptmemo.Text = code_source;
                scriptmemo.Focus();
                label.Text = "Rozmiar skryptu: " + Convert.ToString(len) + " bajty";
                return true;
            }
            else
            {
                scriptmemo.Clear();
            }
            return false;
        }
        //otworzenie okna dialogowego do wczytywania pliku
        private void OpenDiagram()
        {
            // Loads a diagram from XML. diagram.Tag must hold the panel type SaveToFile stored,
            // and a different type switches type and the lists. Anchor points are set to fixed
            // units, as after a paste. EnumerateShapesID renumbers the blocks and leaves the
            // counters past them, so new blocks continue the sequence. Any exception, including a
            // file without that tag, is shown as a read error.
            ofd.FileName = "diagram.dgr";
            ofd.Filter = "Diagram files (*.dgr)|*.dgr|All files (*.*)|*.*";

            ofd.DefaultExt = "*.dgr";
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    diagram.LoadFromXml(ofd.FileName);
                    PanelHardType filetype = (PanelHardType)diagram.Tag;
                    if (type != filetype)
                    {
                        type = filetype;
                        LoadLists(type);
                    }
                    label.Text = "Plik:" + ofd.FileName;
                    foreach (ShapeNode m in diagram.Nodes)
                    {
                        AnchorPattern p = m.AnchorPattern;
                        if (p != null)
                        {
                            for (int i = 0; i < p.Points.Count; i++)
                            {
                                p.Points[i].XUnit = UnitType.Fixed;
                                p.Points[i].YUnit = UnitType.Fixed;
                            }
                        }
                    }

                    EnumerateShapesID();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "Błąd odczytu/parsowania pliku !");
                }
            }
        }
        private void diagram_NodeClicked_1(object sender, NodeEventArgs e)
        {

        }

        private void cutToolStripButton_Click(object sender, EventArgs e)
        {

        }

        private void newToolStripButton_Click(object sender, EventArgs e)
        {
            string[] typ = new string[] { "NeoGSMPIP (32 wejścia)", "NeoGSMIP64 (64 wejścia)" };

            // When connected, the panel type is set by the pipe server, so only confirmation is
            // asked; otherwise the user picks a type from a two-item list.
            if (Mconnected)
            {
                NewDiagram(this.type);

            }
            else
            {
                InputDialog dlg = new InputDialog("Wybierz typ centrali", typ);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // InputID 0 or 1 is cast to the enum; the list order must match NEOGSMIP,
                    // NEOGSMIP64.
                    // NewDiagram switches the type only when the new diagram is confirmed.
                    NewDiagram((PanelHardType)(dlg.InputID));
                }
            }


        }


        private void scannertimer_Tick(object sender, EventArgs e)
        {
            // Every second, mirrors Mconnected and type onto the two connection icons and enables
            // Write only while connected.
            if (Mconnected == false)
            {
                managerconnectimage.Visible = false;
                manager64pic.Visible = false;
                write.Enabled = false;
            }
            else
            {
                if (type == PanelHardType.NEOGSMIP)
                { manager64pic.Visible = false; managerconnectimage.Visible = true; }
                else
                {
                    manager64pic.Visible = true;
                    managerconnectimage.Visible = false;
                }

                write.Enabled = true;
            }
        }

        //Saving diagram to file
        private void SaveToFile()
        {
            sfd.FileName = "diagram.dgr";
            sfd.Filter = "Diagram files (*.dgr)|*.dgr|All files (*.*)|*.*";

            sfd.DefaultExt = "*.dgr";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // The panel type is stored in diagram.Tag before saving so OpenDiagram can
                    // restore it and reload the matching lists.
                    diagram.Tag = type;
                    diagram.SaveToXml(sfd.FileName);
                    label.Text = "Zapisano plik:" + sfd.FileName;
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "Błąd zapisu pliku !");
                }
            }

        }

        //Saving diagram to a file
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {

            SaveToFile();

        }


        private void openToolStripButton_Click(object sender, EventArgs e)
        {//Load Diagram from a file
            OpenDiagram();
        }



        //Write Button
        private void printToolStripButton_Click(object sender, EventArgs e)
        {

            //Generate script and send the script to PLC
            bool generated = GenerateScript(true);

            // Commands are queued only while connected, and only a generated script.
            if (Mconnected == false || generated == false)
            {

                return;
            }
            else
            {//wysylanie skryptu przez nonblocking pipe
                // Both commands are enqueued under one lock, so the worker never sees one without
                // the other. It sends them in order on its next iterations, ahead of any 'ID'
                // poll. source_vars keeps underscores; code_source is for display only.
                lock (cmd)
                {
                    cmd.Enqueue(source_vars);
                    cmd.Enqueue("SAVE");
                }
            }

        }

        //exit of an application
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            // Exits only after ExitQ confirms.
            if (ExitQ())
            {
                Application.Exit();

            }
        }


        private void view_EnterInplaceEditMode(object sender, InPlaceEditEventArgs e)
        {
            var node = e.Node as ShapeNode;
            // The description box is opened for in-place editing; any other node is locked
            // instead.
            if (string.Compare(node.Tag.ToString(), "text") == 0)
            {
                view.BeginEdit(node);
            }//inplace edit bloku TEXT
            else
                e.Node.Locked = true;
        }

        private void menuItem2_Click_2(object sender, EventArgs e)
        {
            AboutBox ab = new AboutBox();
            ab.ShowDialog();
        }

        bool ExitQ()
        {
            // Returns true only when the user answers Yes.
            if (MessageBox.Show("Jesteś pewnien że chcesz zakończyć pracę?", "Potwierdzenie wyjścia",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                return true;

            }
            return false;
        }

        private void toolStripButton2_Click_1(object sender, EventArgs e)
        {
            // Application.Exit raises FormClosing, so MainForm_FormClosing still asks for
            // confirmation.
            Application.Exit();
        }

        private void paneltype_Click(object sender, EventArgs e)
        {

        }

        private void paneltype_DropDown(object sender, EventArgs e)
        {

            // The hidden combo box's index is cast to PanelHardType, so index 1 selects
            // NEOGSMIP64. The lists reload only on an actual change.
            if (type != (MainForm.PanelHardType)paneltype.ComboBox.SelectedIndex)
            {
                type = (PanelHardType)(paneltype.ComboBox.SelectedIndex);
                LoadLists(type);

            }

        }

        private void paneltype_Click_1(object sender, EventArgs e)
        {

        }



        public void blockstree_Click(object sender, EventArgs e)
        {

        }

        private void view_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape clears the tree selection so a right-click no longer drops a block.
            if (e.KeyChar == (char)Keys.Escape)
            {
                blockstree.SelectedNode = null;
            }
        }


        // Ponowne numerowanie bloczków grup L (Mn), R (Rn), C (Cn) i E (En)
        // po wczytaniu, wklejeniu lub usunięciu bloczków
        private void EnumerateShapesID()
        {
            // Renames groups L, R, C and E in diagram.Nodes order, not by position, rebuilding Id
            // and Text from the tag. It leaves the counters one past the last name given, so new
            // blocks continue the sequence. Links refer to nodes, not names, and GenerateCode
            // reads Ids at generation time, so renaming keeps connections intact. Other groups
            // keep their names.
            string[] stags;
            logic_fun_cntr = 1;
            relay_fun_cntr = 1;
            counter_fun_cntr = 1;
            edge_fun_cntr = 1;
            foreach (ShapeNode s in diagram.Nodes)
            {

                //for setting new name of blocks; based on logic_fun_cntr counter(Mn)
                if (s.Tag != null)
                { //break up the tag into pieces. 0: group, 1:func name 2:parameter
                    stags = s.Tag.ToString().Split(';');
                    if (stags[0] == "L")
                    {
                        string str1 = "M" + logic_fun_cntr.ToString("D1");
                        {
                            s.Id = str1;//name of a variable mapped to the box
                            // Five-field gate tags give 'M1 ' and cmpr gives 'M3 >='; two-field
                            // tags such as 'L;or' give the bare name.
                            if (stags.Length > 3)
                            {
                                s.Text = str1 + " " + stags[3];
                            }
                            else
                            {
                                s.Text = str1;
                            }
                            logic_fun_cntr++;

                        }
                    }
                    else
                    if (stags[0] == "R")
                    {
                        string str1 = "R" + relay_fun_cntr.ToString("D1");
                        {
                            s.Id = str1;
                            if (stags.Length > 4)
                            {
                                // asyncp tags have six fields, so 'R;asyncp;ms;300;s;2' gives 'R2
                                // 300ms 2s'. Other relays give 'R1 5s', or 'R1 ' for setr.
                                s.Text = str1 + " " + stags[3] + stags[2] + " " + stags[5] + stags[4];
                            }
                            else
                            {
                                s.Text = str1 + " " + stags[3] + stags[2];
                            }
                            relay_fun_cntr++;

                        }


                    }
                    else
              if (stags[0] == "C")
                    {
                        string str1 = "C" + counter_fun_cntr.ToString("D1");
                        {
                            s.Id = str1;
                            // Counter text shows the limit from field 3, for example 'C2 25'.
                            s.Text = str1 + " " + stags[3];
                            counter_fun_cntr++;

                        }
                    }
                    else
                if (stags[0] == "E")
                    {
                        string str1 = "E" + edge_fun_cntr.ToString("D1");
                        s.Id = str1;
                        s.Text = str1;
                        edge_fun_cntr++;
                    }

                }
            }

        } //EnumerateShapesID

        private void blockstree_AfterSelect(object sender, TreeViewEventArgs e)
        {

            if (helpmode)
            {
                var node = blockstree.SelectedNode;

                if (node != null && node.IsSelected && node.Tag != null)
                {
                    string btag = node.Tag.ToString();
                    if (btag != "")
                    {
                        if (helpwin.SetPicName(btag))
                        {
                            helpwin.Show();
                            helpwin.BringToFront();
                            helpwin.TopMost = true;
                        }
                    }
                }

            }


        }

        private void diagram_NodeClicked(object sender, NodeEventArgs e)
        {
            if (helpmode)
            {
                ShapeNode node = e.Node as ShapeNode;
                if (node.Tag != null)
                {
                    //wyciąga z tagu wskazany typ bloczka 0-grupa 1 - typ funkcji(and,or...) 2-jeden z paramentrów funkcji
                    string[] atag = node.Tag.ToString().Split(';');
                    if (atag.Length < 2) { return; }
                    string nodetype = atag[1];
                    if (nodetype != "")
                    {
                        if (helpwin.SetPicName(nodetype))
                        {

                            helpwin.Show();
                            helpwin.BringToFront();
                            helpwin.TopMost = true;
                        }
                    }

                }
            }

        }

        private void view_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
            {
                // The copied selection goes to the clipboard, and Ctrl+V pastes it back 20 units
                // down and right.
                view.CopyToClipboard(true);
            }
            if (e.KeyCode == Keys.V && e.Modifiers == Keys.Control)
            {
                view.PasteFromClipboard(20, 20);
                //copy anchor pattern after copying
                foreach (ShapeNode m in diagram.Nodes)
                {
                    AnchorPattern p = m.AnchorPattern;
                    if (p != null)
                    {
                        for (int i = 0; i < p.Points.Count; i++)
                        {
                            p.Points[i].XUnit = UnitType.Fixed;
                            p.Points[i].YUnit = UnitType.Fixed;
                        }
                    }
                }

                EnumerateShapesID();
            }

            if (e.KeyCode == Keys.Z && e.Modifiers == Keys.Control)
            {
                // Ctrl+Z and Ctrl+Y use the undo history enabled in MainForm_Load.
                diagram.UndoManager.Undo();
            }
            if (e.KeyCode == Keys.Y && e.Modifiers == Keys.Control)
            {
                diagram.UndoManager.Redo();
            }
            if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
            {
                // Ctrl+A selects every node, the description box included.
                foreach (ShapeNode n in diagram.Nodes)
                {
                    n.Selected = true;

                }
            }

        }

        private void blockstree_Click_1(object sender, EventArgs e)
        {

        }

        private void diagram_NodeCreated(object sender, NodeEventArgs e)
        {
        }

        /// <summary>
        /// In help mode, selecting a palette leaf shows the help picture keyed by its block kind.
        /// When SetPicName returns false the help window is left as it is.
        /// </summary>
        private void blockstree_AfterSelect_1(object sender, TreeViewEventArgs e)
        {

            if (helpmode)
            {
                var node = blockstree.SelectedNode;

                if (node != null && node.IsSelected && node.Tag != null)
                {
                    string btag = node.Tag.ToString();
                    if (btag != "")
                    {
                        if (helpwin.SetPicName(btag))
                        {
                            helpwin.Show();
                            helpwin.BringToFront();
                            helpwin.TopMost = true;

                        }
                    }
                }

            }
        }

        /// <summary>
        /// In help mode, the clicked node's kind (tag field 1) selects the help picture. Otherwise
        /// a middle click turns the node's image and text by another 90 degrees each time: 90, 180,
        /// 270 and so on.
        /// </summary>
        private void diagram_NodeClicked_2(object sender, NodeEventArgs e)
        {
            if (helpmode)
            {
                ShapeNode node = e.Node as ShapeNode;
                if (node.Tag != null)
                {
                    //wyciąga z tagu wskazany typ bloczka 0-grupa 1 - typ funkcji(and,or...) 2-jeden z paramentrów funkcji
                    string[] atag = node.Tag.ToString().Split(';');
                    if (atag.Length < 2) { return; }
                    string nodetype = atag[1];
                    if (nodetype != "")
                    {
                        if (helpwin.SetPicName(nodetype))
                        {

                            helpwin.Show();
                            helpwin.BringToFront();
                            helpwin.TopMost = true;
                        }
                    }

                }
            }
            else
                if (e.MouseButton == MouseButtons.Middle)
                {
                    var shapenode = e.Node as ShapeNode;
                    shapenode.RotateImage = true;
                    shapenode.RotateText = true;
                    shapenode.RotationAngle += 90;
                }
        }

        private void overview1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Exports the whole diagram to PDF with JPEG quality 95. Errors are shown in a message box
        /// instead of propagating.
        /// </summary>
        private void menuItem3_Click(object sender, EventArgs e)
        {
            sfd.DefaultExt = "pdf";
            sfd.Filter = "PDF files|*.pdf";
            sfd.FileName = "diagram.pdf";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    PdfExporter exporter = new PdfExporter();
                    exporter.JpegImageQuality = 95;
                    exporter.Export(diagram, sfd.FileName);
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, "Błąd zapisu pliku PDF !");
                }
            }

        }

        private void diagram_NodeModified_1(object sender, NodeEventArgs e)
        {

            ShapeNode node = e.Node as ShapeNode;

            // Reroutes only the moved node's incoming and outgoing links, not the whole diagram.
            diagram.LinkRouter.RouteLinks(node.IncomingLinks);
            diagram.LinkRouter.RouteLinks(node.OutgoingLinks);

        }

        private void diagram_LinkDeleted(object sender, LinkEventArgs e)
        {
            // A new GridRouter replaces the current router before every link is rerouted;
            // LinkCreated does the same.
            diagram.LinkRouter = new GridRouter();
            diagram.RouteAllLinks();
        }

        private void diagram_LinkCreated(object sender, LinkEventArgs e)
        {
            diagram.LinkRouter = new GridRouter();
            diagram.RouteAllLinks();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled unless the user confirms; this also covers Application.Exit
            // from the menu and the toolbar.
            e.Cancel = !ExitQ();
        }

        private void diagram_NodeDeleted(object sender, NodeEventArgs e)
        {
            // Renaming after a delete keeps the numbers contiguous: removing M2 from M1, M2, M3
            // turns the old M3 into M2.
            EnumerateShapesID();
        }

        private void diagram_DrawAdjustmentHandles_1(object sender, DrawItemEventArgs e)
        {
            // Draws a red frame at the node bounds; the pen is created and disposed on every call.
            System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Red, 0);
            if (e.Item is ShapeNode)
            {
                RectangleF rb = (e.Item as ShapeNode).Bounds;
                e.Graphics.DrawRectangle(p, rb.X, rb.Y, rb.Width, rb.Height);
            }
            p.Dispose();
        }

        private void menuItem4_Click(object sender, EventArgs e)
        {

            // While connected, a new diagram is allowed only for the type the server reported;
            // menuItem6_Click applies the same rule for NEOGSMIP64.
            if ((Mconnected == true) && (type != PanelHardType.NEOGSMIP))
            {
                MessageBox.Show("Nie można wybrać tej centrali.", "Błąd");
                return;
            }

            NewDiagram(PanelHardType.NEOGSMIP);
        }

        private void menuItem6_Click(object sender, EventArgs e)
        {
            if ((Mconnected == true) && (type != PanelHardType.NEOGSMIP64))
            {
                MessageBox.Show("Nie można wybrać tej centrali.", "Błąd");
                return;
            }
            NewDiagram(PanelHardType.NEOGSMIP64);
        }

        /// <summary>
        /// Returns true when two incoming links end on the same anchor index, for example two links
        /// into anchor 0. break leaves only the inner loop, and once set the result stays true.
        /// </summary>
        bool CheckIncommingConnections(DiagramLinkCollection iac)
        {
            bool result = false;
            for (int i = 0; i < iac.Count; i++)
            {
                for (int j = 0; j < iac.Count; j++)
                {
                    if (j == i)
                    { continue; }
                    else
                    if (iac[i].DestinationIndex == iac[j].DestinationIndex)
                    {
                        result = true;
                        break;
                    }
                }

            }
            return result;
        }


    }//MainForm


}//Project
