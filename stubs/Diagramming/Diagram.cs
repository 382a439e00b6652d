// Stand-in for the diagramming library's model (MindFusion.Diagramming.Diagram): a small
// working replacement written for this program, not the library itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.Linq;
using Brush = MindFusion.Drawing.Brush;

namespace MindFusion.Diagramming
{
    public class Diagram
    {
        internal readonly List<DiagramLink> links = new List<DiagramLink>();

        public Diagram()
        {
            Nodes = new DiagramNodeCollection(this);
            Factory = new Factory(this);
            Selection = new Selection(this);
            UndoManager = new UndoManager(this);
            DiagramLinkStyle = new Style();
            DiagramStyle = new Style();
            ShapeNodeStyle = new Style();
            ActiveItemHandlesStyle = new HandlesVisualStyle();
            RoutingOptions = new RoutingOptions();
            LinkRouter = new GridRouter();
            Font = SystemFonts.DefaultFont;
            GridColor = Color.Silver;
            GridSizeX = 10;
            GridSizeY = 10;
            LinkHeadShapeSize = 8;
            LinkHitDistance = 6;
        }

        public DiagramNodeCollection Nodes { get; private set; }
        public Factory Factory { get; private set; }
        public Selection Selection { get; private set; }
        public UndoManager UndoManager { get; private set; }
        public object Tag { get; set; }

        /// <summary>The area that the views scroll over; nodes outside it extend it.</summary>
        public RectangleF Bounds { get; set; }
        public Font Font { get; set; }
        public StringFormat TextFormat { get; set; }
        public GridRouter LinkRouter { get; set; }
        public RoutingOptions RoutingOptions { get; private set; }
        public Style DiagramLinkStyle { get; private set; }
        public Style DiagramStyle { get; private set; }
        public Style ShapeNodeStyle { get; private set; }
        public HandlesVisualStyle ActiveItemHandlesStyle { get; private set; }
        public bool ShowGrid { get; set; }
        public Color GridColor { get; set; }
        public float GridSizeX { get; set; }
        public float GridSizeY { get; set; }
        public float GridOffsetX { get; set; }
        public float GridOffsetY { get; set; }
        public ShowAnchors ShowAnchors { get; set; }
        public Brush LinkBrush { get; set; }
        public float LinkHeadShapeSize { get; set; }
        public float LinkHitDistance { get; set; }

        // Stored settings that the stand-in's drawing and editing do not use.
        public float AdjustmentHandlesSize { get; set; }
        public bool AllowSelfLoops { get; set; }
        public bool AllowUnanchoredLinks { get; set; }
        public float AutoAlignDistance { get; set; }
        public bool AutoAlignNodes { get; set; }
        public bool AutoHighlightRows { get; set; }
        public AutoResize AutoResize { get; set; }
        public float AutoSnapDistance { get; set; }
        public float BranchIndicatorSize { get; set; }
        public float CrossingRadius { get; set; }
        public Shape DefaultShape { get; set; }
        public bool EnableLanes { get; set; }
        public float FreeFormAttractDistance { get; set; }
        public Shape LinkBaseShape { get; set; }
        public BranchIndicator LinkBranchIndicator { get; set; }
        public LinkCrossings LinkCrossings { get; set; }
        public HandlesStyle LinkHandlesStyle { get; set; }
        public BranchIndicator LinkMergeIndicator { get; set; }
        public short LinkSegments { get; set; }
        public LinkShape LinkShape { get; set; }
        public bool LinksRetainForm { get; set; }
        public LinkTextStyle LinkTextStyle { get; set; }
        public GraphicsUnit MeasureUnit { get; set; }
        public float MergeIndicatorSize { get; set; }
        public bool RoundedLinks { get; set; }
        public float RoundedLinksRadius { get; set; }
        public float RoundRectFactor { get; set; }
        public bool RouteLinks { get; set; }
        public bool SelectionOnTop { get; set; }
        public ShadowsStyle ShadowsStyle { get; set; }
        public HandlesStyle ShapeHandlesStyle { get; set; }
        public bool ShowDisabledHandles { get; set; }
        public float TableRowHeight { get; set; }
        public bool TablesScrollable { get; set; }
        public float TouchThreshold { get; set; }

        public event EventHandler<DiagramEventArgs> Clicked;
        public event EventHandler<NodeEventArgs> NodeClicked;
        public event EventHandler<NodeEventArgs> NodeDoubleClicked;
        public event EventHandler<NodeEventArgs> NodeModified;
        public event EventHandler<NodeEventArgs> NodeDeleted;
        public event EventHandler<NodeEventArgs> NodeCreated;
        public event EventHandler<NodeValidationEventArgs> NodeCreating;
        public event EventHandler<LinkEventArgs> LinkCreated;
        public event EventHandler<LinkEventArgs> LinkDeleted;
#pragma warning disable 67 // the stand-in has no control points to modify
        public event EventHandler<ControlPointEventArgs> ShapeModified;
#pragma warning restore 67
        public event EventHandler<DrawItemEventArgs> DrawAdjustmentHandles;

        /// <summary>Raised when something the views show has changed.</summary>
        internal event EventHandler Repaint;

        public void ClearAll()
        {
            Nodes.Clear();
        }

        public void RouteAllLinks()
        {
            foreach (DiagramLink link in links)
                GridRouter.Route(link);
            Invalidate();
        }

        /// <summary>Writes the diagram's Tag, nodes and links to an XML file.</summary>
        public void SaveToXml(string fileName)
        {
            DiagramXml.Write(this, Nodes, true).Save(fileName);
        }

        /// <summary>Replaces the diagram with the one in the file; a file that holds no diagram
        /// throws and leaves the diagram as it was.</summary>
        public void LoadFromXml(string fileName)
        {
            DiagramXml.Replace(this, XElement.Load(fileName));
            UndoManager.Reset();
        }

        internal IEnumerable<DiagramItem> Items()
        {
            foreach (DiagramNode node in Nodes)
                yield return node;
            foreach (DiagramLink link in links)
                yield return link;
        }

        internal void AddLink(DiagramLink link, bool route)
        {
            links.Add(link);
            link.Origin.OutgoingLinks.Add(link);
            link.Destination.IncomingLinks.Add(link);
            if (route)
                GridRouter.Route(link);
            Invalidate();
        }

        internal void RemoveLink(DiagramLink link)
        {
            links.Remove(link);
            link.Origin.OutgoingLinks.Remove(link);
            link.Destination.IncomingLinks.Remove(link);
            Invalidate();
        }

        internal void Invalidate()
        {
            if (Repaint != null)
                Repaint(this, EventArgs.Empty);
        }

        internal void OnClicked(System.Windows.Forms.MouseButtons button, PointF position)
        {
            if (Clicked != null)
                Clicked(this, new DiagramEventArgs(button, position));
        }

        internal void OnNodeClicked(DiagramNode node, System.Windows.Forms.MouseButtons button)
        {
            Raise(NodeClicked, node, button);
        }

        internal void OnNodeDoubleClicked(DiagramNode node)
        {
            Raise(NodeDoubleClicked, node, System.Windows.Forms.MouseButtons.Left);
        }

        internal void OnNodeModified(DiagramNode node)
        {
            Raise(NodeModified, node, System.Windows.Forms.MouseButtons.Left);
        }

        internal void OnNodeDeleted(DiagramNode node)
        {
            Raise(NodeDeleted, node, System.Windows.Forms.MouseButtons.None);
        }

        internal void OnNodeCreated(DiagramNode node)
        {
            Raise(NodeCreated, node, System.Windows.Forms.MouseButtons.Left);
        }

        private void Raise(EventHandler<NodeEventArgs> handler, DiagramNode node, System.Windows.Forms.MouseButtons button)
        {
            if (handler != null)
                handler(this, new NodeEventArgs(node, button));
        }

        internal bool OnNodeCreating()
        {
            NodeValidationEventArgs args = new NodeValidationEventArgs();
            if (NodeCreating != null)
                NodeCreating(this, args);
            return !args.Cancel;
        }

        internal void OnLinkCreated()
        {
            if (LinkCreated != null)
                LinkCreated(this, new LinkEventArgs());
        }

        internal void OnLinkDeleted()
        {
            if (LinkDeleted != null)
                LinkDeleted(this, new LinkEventArgs());
        }

        /// <summary>The topmost node whose bounds, grown by margin, hold the point.</summary>
        internal DiagramNode NodeAt(PointF p, float margin, DiagramNode except)
        {
            for (int i = Nodes.Count - 1; i >= 0; i--)
            {
                RectangleF r = Nodes[i].Bounds;
                r.Inflate(margin, margin);
                if (Nodes[i] != except && r.Contains(p))
                    return Nodes[i];
            }
            return null;
        }

        internal DiagramLink LinkAt(PointF p)
        {
            foreach (DiagramLink link in links)
            {
                for (int i = 1; i < link.ControlPoints.Count; i++)
                {
                    if (Distance(p, link.ControlPoints[i - 1], link.ControlPoints[i]) <= LinkHitDistance)
                        return link;
                }
            }
            return null;
        }

        private static float Distance(PointF p, PointF a, PointF b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float t = dx * dx + dy * dy == 0 ? 0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / (dx * dx + dy * dy);
            t = Math.Max(0, Math.Min(1, t));
            float x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return (float)Math.Sqrt(x * x + y * y);
        }

        /// <summary>What the nodes and links cover, or an empty rectangle.</summary>
        internal RectangleF ContentBounds()
        {
            RectangleF r = RectangleF.Empty;
            foreach (DiagramNode node in Nodes)
                r = r.IsEmpty ? node.Bounds : RectangleF.Union(r, node.Bounds);
            foreach (DiagramLink link in links)
            {
                foreach (PointF p in link.ControlPoints)
                    r = RectangleF.Union(r, new RectangleF(p.X, p.Y, 1, 1));
            }
            return r;
        }

        /// <summary>Bounds, grown to hold every node and link.</summary>
        internal RectangleF Extent()
        {
            RectangleF content = ContentBounds();
            return content.IsEmpty ? Bounds : RectangleF.Union(Bounds, content);
        }

        /// <summary>Paints the part of the diagram in area on g, which is set up in diagram
        /// units. The views also paint the grid and let the program draw the frames of selected
        /// items; the overview and the PDF export do not.</summary>
        internal void Draw(Graphics g, RectangleF area, bool interactive)
        {
            g.FillRectangle(Brushes.White, area);
            if (interactive && ShowGrid && GridSizeX >= 1 && GridSizeY >= 1)
            {
                using (System.Drawing.Pen pen = new System.Drawing.Pen(Color.FromArgb(48, GridColor), 0))
                {
                    for (float x = (float)Math.Floor(area.Left / GridSizeX) * GridSizeX; x <= area.Right; x += GridSizeX)
                        g.DrawLine(pen, x, area.Top, x, area.Bottom);
                    for (float y = (float)Math.Floor(area.Top / GridSizeY) * GridSizeY; y <= area.Bottom; y += GridSizeY)
                        g.DrawLine(pen, area.Left, y, area.Right, y);
                }
            }
            foreach (ShapeNode node in Nodes)
                DrawNode(g, node);
            foreach (DiagramLink link in links)
                DrawLink(g, link);
            foreach (DiagramNode node in Nodes)
            {
                for (int i = 0; node.AnchorPattern != null && i < node.AnchorPattern.Points.Count; i++)
                {
                    PointF a = node.AnchorPosition(i);
                    using (System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(node.AnchorPattern.Points[i].Color))
                        g.FillEllipse(b, a.X - 3, a.Y - 3, 6, 6);
                }
            }
            if (interactive && DrawAdjustmentHandles != null)
            {
                foreach (DiagramItem item in Items())
                {
                    if (item.Selected)
                        DrawAdjustmentHandles(this, new DrawItemEventArgs(item, g));
                }
            }
        }

        private void DrawNode(Graphics g, ShapeNode node)
        {
            RectangleF r = node.Bounds;
            GraphicsState state = g.Save();
            Turn(g, node, true);
            if (!node.Transparent)
            {
                if (node.Brush != null)
                {
                    using (System.Drawing.Brush b = node.Brush.CreateGdiBrush(r))
                        g.FillRectangle(b, r);
                }
                g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
            }
            g.Restore(state);
            if (node.Image != null)
            {
                state = g.Save();
                Turn(g, node, node.RotateImage);
                float x = node.ImageAlign == ImageAlign.TopLeft ? r.X : r.X + (r.Width - node.Image.Width) / 2;
                g.DrawImage(node.Image, x, r.Y, node.Image.Width, node.Image.Height);
                g.Restore(state);
            }
            if (!string.IsNullOrEmpty(node.Text) && node.TextBrush != null)
            {
                state = g.Save();
                Turn(g, node, node.RotateText);
                using (System.Drawing.Brush b = node.TextBrush.CreateGdiBrush(r))
                    g.DrawString(node.Text, node.Font ?? Font, b, r, node.TextFormat);
                g.Restore(state);
            }
        }

        private static void Turn(Graphics g, ShapeNode node, bool turn)
        {
            if (turn && node.RotationAngle % 360 != 0)
            {
                PointF c = node.Center;
                g.TranslateTransform(c.X, c.Y);
                g.RotateTransform(node.RotationAngle);
                g.TranslateTransform(-c.X, -c.Y);
            }
        }

        private void DrawLink(Graphics g, DiagramLink link)
        {
            PointF[] points = link.ControlPoints.ToArray();
            if (points.Length < 2)
                return;
            RectangleF r = new RectangleF(points[0], new SizeF(1, 1));
            Brush stroke = DiagramLinkStyle.Stroke ?? LinkBrush ?? new MindFusion.Drawing.SolidBrush(Color.Black);
            Brush head = DiagramLinkStyle.HeadStroke ?? stroke;
            using (System.Drawing.Brush b = stroke.CreateGdiBrush(r))
            using (System.Drawing.Pen pen = new System.Drawing.Pen(b, link.Selected ? 3 : 1.5f))
                g.DrawLines(pen, points);

            PointF end = points[points.Length - 1], from = points[points.Length - 2];
            float dx = end.X - from.X, dy = end.Y - from.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (length == 0)
                return;
            dx = dx / length * LinkHeadShapeSize;
            dy = dy / length * LinkHeadShapeSize;
            PointF[] arrow = {
                end,
                new PointF(end.X - dx - dy / 2, end.Y - dy + dx / 2),
                new PointF(end.X - dx + dy / 2, end.Y - dy - dx / 2) };
            using (System.Drawing.Brush b = head.CreateGdiBrush(r))
                g.FillPolygon(b, arrow);
        }
    }

    /// <summary>Keeps the diagram's items as XML snapshots: a step is recorded when they
    /// differ from the last ones recorded, which the views check before and after each mouse
    /// and key action, and Undo and Redo check before they move. The diagram's Tag is no part
    /// of a step.</summary>
    public class UndoManager
    {
        private readonly Diagram diagram;
        private readonly List<string> states = new List<string>();
        private int position;
        private bool fresh;

        internal UndoManager(Diagram diagram)
        {
            this.diagram = diagram;
        }

        public bool UndoEnabled
        {
            get { return states.Count > 0; }
            set
            {
                states.Clear();
                position = 0;
                if (value)
                    states.Add(Snapshot());
            }
        }

        public void Undo()
        {
            Commit();
            if (position > 0)
                Restore(position - 1);
        }

        public void Redo()
        {
            Commit();
            if (position < states.Count - 1)
                Restore(position + 1);
        }

        /// <summary>Starts a fresh history at the next check, so that what the program changes
        /// right after a load is no step.</summary>
        internal void Reset()
        {
            fresh = UndoEnabled;
        }

        internal void Commit()
        {
            if (!UndoEnabled)
                return;
            string state = Snapshot();
            if (fresh)
            {
                fresh = false;
                states.Clear();
                states.Add(state);
                position = 0;
            }
            if (state == states[position])
                return;
            states.RemoveRange(position + 1, states.Count - position - 1);
            states.Add(state);
            position++;
        }

        private void Restore(int index)
        {
            position = index;
            object tag = diagram.Tag;
            DiagramXml.Replace(diagram, XElement.Parse(states[index]));
            diagram.Tag = tag;
            // Images read back may encode differently; keep what the diagram now gives.
            states[index] = Snapshot();
        }

        private string Snapshot()
        {
            XElement state = DiagramXml.Write(diagram, diagram.Nodes, true);
            state.Attributes().Where(a => a.Name.LocalName.StartsWith("tag")).Remove();
            return state.ToString(SaveOptions.DisableFormatting);
        }
    }
}
