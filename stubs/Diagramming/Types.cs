// Stand-in for the diagramming library's small types (MindFusion.Diagramming, .Layout,
// .Common.WinForms): enums, event arguments, styles and settings, written for this program.
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using Brush = MindFusion.Drawing.Brush;

[assembly: InternalsVisibleTo("DiagramEditor.Tests")]

namespace MindFusion.Diagramming
{
    public enum AutoResize { AllDirections }
    public enum BranchIndicator { Circle }
    public enum LinkCrossings { Arcs }
    public enum HandlesStyle { Custom, HatchFrame }
    public enum LinkShape { Cascading }
    public enum LinkTextStyle { Center }
    public enum Anchoring { Reassign }
    public enum Orientation { Horizontal }
    public enum ShadowsStyle { ZOrder }
    public enum ShowAnchors { Always }
    public enum ControlMouseAction { SelectNode }
    public enum MouseButtonActions { Cancel, Pan }
    public enum UnitType { Fixed, Percentile }
    public enum MarkStyle { None }
    public enum ImageAlign { TopCenter, TopLeft }
    public enum AdjustmentHandles { All, Move }

    public class DiagramEventArgs : EventArgs
    {
        internal DiagramEventArgs(MouseButtons button, PointF position)
        {
            MouseButton = button;
            MousePosition = position;
        }

        public MouseButtons MouseButton { get; private set; }

        /// <summary>In diagram units.</summary>
        public PointF MousePosition { get; private set; }
    }

    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(DiagramNode node, MouseButtons button)
        {
            Node = node;
            MouseButton = button;
        }

        public DiagramNode Node { get; private set; }
        public MouseButtons MouseButton { get; private set; }
    }

    public class NodeValidationEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class LinkEventArgs : EventArgs
    {
    }

    /// <summary>For ShapeModified, raised when a node's shape is changed by its control points;
    /// the stand-in has no control points, so it is never raised.</summary>
    public class ControlPointEventArgs : EventArgs
    {
    }

    public class DrawItemEventArgs : EventArgs
    {
        internal DrawItemEventArgs(DiagramItem item, Graphics graphics)
        {
            Item = item;
            Graphics = graphics;
        }

        public DiagramItem Item { get; private set; }

        /// <summary>Set up to draw in diagram units.</summary>
        public Graphics Graphics { get; private set; }
    }

    public class InPlaceEditEventArgs : EventArgs
    {
        public DiagramNode Node { get; private set; }
    }

    public class Shape
    {
        private Shape(string id)
        {
            Id = id;
        }

        internal string Id { get; private set; }

        public static Shape FromId(string id)
        {
            return new Shape(id);
        }
    }

    /// <summary>The look of one kind of item. The stand-in paints links with Stroke and
    /// HeadStroke and gives new shape nodes Brush.</summary>
    public class Style
    {
        public Brush Brush { get; set; }
        public Brush Stroke { get; set; }
        public Brush HeadStroke { get; set; }
        public Brush ShadowBrush { get; set; }
        public string FontFamily { get; set; }
        public float FontSize { get; set; }
        public FontStyle FontStyle { get; set; }
        public GraphicsUnit FontUnit { get; set; }
    }

    public class HandlesVisualStyle
    {
        /// <summary>Draws the line that follows the mouse while a link is drawn.</summary>
        public MindFusion.Drawing.Pen DashPen { get; set; }
    }

    /// <summary>Settings of the router. The stand-in's router has one mode, which uses none of
    /// them.</summary>
    public class RoutingOptions
    {
        public Anchoring Anchoring { get; set; }
        public byte CrossingCost { get; set; }
        public Orientation EndOrientation { get; set; }
        public int EndPointsOffset { get; set; }
        public float GridSize { get; set; }
        public byte LengthCost { get; set; }
        public byte NodeVicinityCost { get; set; }
        public float NodeVicinitySize { get; set; }
        public Orientation StartOrientation { get; set; }
        public byte TurnCost { get; set; }

        public void SetDefaultMode()
        {
        }
    }

    public class Selection
    {
        private readonly Diagram diagram;

        internal Selection(Diagram diagram)
        {
            this.diagram = diagram;
        }

        public bool AllowMultipleSelection { get; set; }

        public void Clear()
        {
            foreach (DiagramItem item in diagram.Items())
                item.Selected = false;
        }
    }

    public class Factory
    {
        private readonly Diagram diagram;

        internal Factory(Diagram diagram)
        {
            this.diagram = diagram;
        }

        /// <summary>Creates a shape node and adds it to the diagram.</summary>
        public ShapeNode CreateShapeNode(float x, float y, float width, float height)
        {
            ShapeNode node = new ShapeNode(diagram);
            node.Bounds = new RectangleF(x, y, width, height);
            diagram.Nodes.Add(node);
            return node;
        }
    }

    /// <summary>Routes each link orthogonally from its origin's anchor to its destination's,
    /// leaving and entering horizontally. Nodes in the way are not avoided.</summary>
    public class GridRouter
    {
        public void RouteLinks(DiagramLinkCollection links)
        {
            foreach (DiagramLink link in links)
                Route(link);
        }

        internal static void Route(DiagramLink link)
        {
            PointF a = link.Origin.AnchorPosition(link.OriginIndex);
            PointF b = link.Destination.AnchorPosition(link.DestinationIndex);
            var points = link.ControlPoints;
            points.Clear();
            points.Add(a);
            if (b.X >= a.X + 20)
            {
                float x = (a.X + b.X) / 2;
                points.Add(new PointF(x, a.Y));
                points.Add(new PointF(x, b.Y));
            }
            else
            {
                // Backwards: out to the right, below both nodes, and in from the left.
                float y = Math.Max(link.Origin.Bounds.Bottom, link.Destination.Bounds.Bottom) + 10;
                points.Add(new PointF(a.X + 10, a.Y));
                points.Add(new PointF(a.X + 10, y));
                points.Add(new PointF(b.X - 10, y));
                points.Add(new PointF(b.X - 10, b.Y));
            }
            points.Add(b);
        }
    }
}

namespace MindFusion.Diagramming.Layout
{
    /// <summary>Placed on the form by the designer; the program never runs it.</summary>
    public class CascadeLayout
    {
    }
}

namespace MindFusion.Common.WinForms
{
    public enum TickPosition { None }
}
