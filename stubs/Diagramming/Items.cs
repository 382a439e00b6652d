// Stand-in for the diagramming library's items (MindFusion.Diagramming): a small working
// replacement written for this program, not the library itself.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Brush = MindFusion.Drawing.Brush;

namespace MindFusion.Diagramming
{
    public abstract class DiagramItem
    {
        internal Diagram diagram;
        private bool selected;

        public object Id { get; set; }
        public object Tag { get; set; }
        public bool Locked { get; set; }

        public bool Selected
        {
            get { return selected; }
            set { Set(ref selected, value); }
        }

        /// <summary>Assigns a field and repaints the views of the item's diagram.</summary>
        protected void Set<T>(ref T field, T value)
        {
            field = value;
            if (diagram != null)
                diagram.Invalidate();
        }
    }

    public class DiagramNode : DiagramItem
    {
        private RectangleF bounds;
        private AnchorPattern anchorPattern;
        private bool transparent;
        private readonly DiagramLinkCollection incomingLinks = new DiagramLinkCollection();
        private readonly DiagramLinkCollection outgoingLinks = new DiagramLinkCollection();

        public RectangleF Bounds
        {
            get { return bounds; }
            set { Set(ref bounds, value); }
        }

        public AnchorPattern AnchorPattern
        {
            get { return anchorPattern; }
            set { Set(ref anchorPattern, value); }
        }

        public bool Transparent
        {
            get { return transparent; }
            set { Set(ref transparent, value); }
        }

        public AdjustmentHandles EnabledHandles { get; set; }
        public DiagramLinkCollection IncomingLinks { get { return incomingLinks; } }
        public DiagramLinkCollection OutgoingLinks { get { return outgoingLinks; } }

        /// <summary>Where anchor point i of the pattern lies, in diagram units.</summary>
        internal virtual PointF AnchorPosition(int i)
        {
            AnchorPoint p = anchorPattern.Points[i];
            float x = p.XUnit == UnitType.Percentile ? bounds.Width * p.X / 100 : p.X;
            float y = p.YUnit == UnitType.Percentile ? bounds.Height * p.Y / 100 : p.Y;
            return new PointF(bounds.X + x, bounds.Y + y);
        }

        /// <summary>The index of the anchor nearest to pt that allows incoming (or outgoing)
        /// links and lies within maxDistance, or -1.</summary>
        internal int NearestAnchor(PointF pt, bool incoming, float maxDistance)
        {
            int best = -1;
            for (int i = 0; anchorPattern != null && i < anchorPattern.Points.Count; i++)
            {
                AnchorPoint p = anchorPattern.Points[i];
                if (!(incoming ? p.AllowIncoming : p.AllowOutgoing))
                    continue;
                PointF a = AnchorPosition(i);
                float d = (float)Math.Sqrt((a.X - pt.X) * (a.X - pt.X) + (a.Y - pt.Y) * (a.Y - pt.Y));
                if (d <= maxDistance)
                {
                    maxDistance = d;
                    best = i;
                }
            }
            return best;
        }
    }

    public class ShapeNode : DiagramNode
    {
        private string text;
        private Brush brush, textBrush;
        private Font font;
        private Image image;
        private ImageAlign imageAlign;
        private bool rotateImage, rotateText;
        private float rotationAngle;

        public ShapeNode(Diagram diagram)
        {
            this.diagram = diagram;
            brush = diagram.ShapeNodeStyle.Brush;
            textBrush = new MindFusion.Drawing.SolidBrush(Color.Black);
            font = diagram.Font;
            TextFormat = diagram.TextFormat == null ? new StringFormat() : (StringFormat)diagram.TextFormat.Clone();
        }

        public StringFormat TextFormat { get; private set; }

        public string Text
        {
            get { return text; }
            set { Set(ref text, value); }
        }

        public Brush Brush
        {
            get { return brush; }
            set { Set(ref brush, value); }
        }

        public Brush TextBrush
        {
            get { return textBrush; }
            set { Set(ref textBrush, value); }
        }

        public Font Font
        {
            get { return font; }
            set { Set(ref font, value); }
        }

        public Image Image
        {
            get { return image; }
            set { Set(ref image, value); }
        }

        public ImageAlign ImageAlign
        {
            get { return imageAlign; }
            set { Set(ref imageAlign, value); }
        }

        public bool RotateImage
        {
            get { return rotateImage; }
            set { Set(ref rotateImage, value); }
        }

        public bool RotateText
        {
            get { return rotateText; }
            set { Set(ref rotateText, value); }
        }

        public float RotationAngle
        {
            get { return rotationAngle; }
            set { Set(ref rotationAngle, value); }
        }

        /// <summary>Changes the size and keeps the top-left corner.</summary>
        public void Resize(float width, float height)
        {
            Bounds = new RectangleF(Bounds.X, Bounds.Y, width, height);
        }

        /// <summary>Anchor points turn with the node around its centre.</summary>
        internal override PointF AnchorPosition(int i)
        {
            PointF p = base.AnchorPosition(i);
            if (rotationAngle % 360 == 0)
                return p;
            PointF[] pts = { p };
            using (System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix())
            {
                m.RotateAt(rotationAngle, Center);
                m.TransformPoints(pts);
            }
            return pts[0];
        }

        internal PointF Center
        {
            get { return new PointF(Bounds.X + Bounds.Width / 2, Bounds.Y + Bounds.Height / 2); }
        }
    }

    public class DiagramLink : DiagramItem
    {
        /// <summary>
        /// In this stub the only constructor is internal and also takes the anchor indexes of both
        /// ends. In the MindFusion library, a link can be built by program code with a public
        /// constructor such as DiagramLink(Diagram, DiagramNode, DiagramNode).
        /// </summary>
        internal DiagramLink(Diagram diagram, DiagramNode origin, int originIndex, DiagramNode destination, int destinationIndex)
        {
            this.diagram = diagram;
            Origin = origin;
            OriginIndex = originIndex;
            Destination = destination;
            DestinationIndex = destinationIndex;
            ControlPoints = new List<PointF>();
        }

        public DiagramNode Origin { get; private set; }
        public DiagramNode Destination { get; private set; }
        internal int OriginIndex { get; private set; }

        /// <summary>The index of the destination's anchor point in its AnchorPattern.</summary>
        public int DestinationIndex { get; private set; }

        /// <summary>The route, from the origin's anchor to the destination's.</summary>
        internal List<PointF> ControlPoints { get; private set; }
    }

    public class DiagramLinkCollection : List<DiagramLink>
    {
    }

    /// <summary>The diagram's nodes. Adding a node gives it to the diagram; removing one removes
    /// its links too.</summary>
    public class DiagramNodeCollection : Collection<DiagramNode>
    {
        private readonly Diagram diagram;

        internal DiagramNodeCollection(Diagram diagram)
        {
            this.diagram = diagram;
        }

        protected override void InsertItem(int index, DiagramNode item)
        {
            item.diagram = diagram;
            base.InsertItem(index, item);
            diagram.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            DiagramNode node = this[index];
            foreach (DiagramLink link in new List<DiagramLink>(node.IncomingLinks))
                diagram.RemoveLink(link);
            foreach (DiagramLink link in new List<DiagramLink>(node.OutgoingLinks))
                diagram.RemoveLink(link);
            base.RemoveItem(index);
            diagram.Invalidate();
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }
    }

    public class AnchorPattern
    {
        private readonly List<AnchorPoint> points = new List<AnchorPoint>();

        public List<AnchorPoint> Points { get { return points; } }
    }

    public class AnchorPoint
    {
        public AnchorPoint(float x, float y, bool allowIncoming, bool allowOutgoing, MarkStyle markStyle, Color color)
        {
            X = x;
            Y = y;
            AllowIncoming = allowIncoming;
            AllowOutgoing = allowOutgoing;
            MarkStyle = markStyle;
            Color = color;
        }

        /// <summary>
        /// In this stub X, Y, AllowIncoming, AllowOutgoing, MarkStyle and Color can only be set
        /// through the constructor and are internal. In the MindFusion library these AnchorPoint
        /// members are public properties that program code can read and change after construction.
        /// </summary>
        internal float X { get; private set; }
        internal float Y { get; private set; }
        internal bool AllowIncoming { get; private set; }
        internal bool AllowOutgoing { get; private set; }
        internal MarkStyle MarkStyle { get; private set; }
        internal Color Color { get; private set; }

        /// <summary>Fixed: X and Y are diagram units from the node's top-left corner;
        /// Percentile: percent of the node's width and height.</summary>
        public UnitType XUnit { get; set; }
        public UnitType YUnit { get; set; }
    }
}
