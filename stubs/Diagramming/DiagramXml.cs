// Stand-in for the diagramming library's XML format: a small working replacement written for
// this program, not the library's own format. Used by SaveToXml/LoadFromXml, the clipboard and
// the undo snapshots.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Brush = MindFusion.Drawing.Brush;

namespace MindFusion.Diagramming
{
    internal static class DiagramXml
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>The diagram's Tag, the given nodes and, when withLinks, the links between
        /// them.</summary>
        internal static XElement Write(Diagram diagram, IList<DiagramNode> nodes, bool withLinks)
        {
            XElement root = new XElement("Diagram");
            WriteObject(root, "tag", diagram.Tag);
            foreach (ShapeNode node in nodes)
                root.Add(WriteNode(node));
            foreach (DiagramLink link in diagram.links)
            {
                int from = nodes.IndexOf(link.Origin), to = nodes.IndexOf(link.Destination);
                if (!withLinks || from < 0 || to < 0)
                    continue;
                root.Add(new XElement("Link",
                    new XAttribute("from", from), new XAttribute("fromIndex", link.OriginIndex),
                    new XAttribute("to", to), new XAttribute("toIndex", link.DestinationIndex),
                    new XAttribute("points", Floats(link.ControlPoints.SelectMany(p => new[] { p.X, p.Y })))));
            }
            return root;
        }

        /// <summary>Reads a diagram moved by dx, dy into nodes and links of the given diagram,
        /// without adding them. Throws when root holds no diagram.</summary>
        internal static void Read(Diagram diagram, XElement root, float dx, float dy, List<DiagramNode> nodes, List<DiagramLink> links)
        {
            if (root.Name != "Diagram")
                throw new InvalidDataException("The file holds no diagram.");
            foreach (XElement e in root.Elements("Node"))
                nodes.Add(ReadNode(diagram, e, dx, dy));
            foreach (XElement e in root.Elements("Link"))
            {
                DiagramLink link = new DiagramLink(diagram,
                    nodes[(int)e.Attribute("from")], (int)e.Attribute("fromIndex"),
                    nodes[(int)e.Attribute("to")], (int)e.Attribute("toIndex"));
                float[] p = ParseFloats((string)e.Attribute("points"));
                for (int i = 0; i + 1 < p.Length; i += 2)
                    link.ControlPoints.Add(new PointF(p[i] + dx, p[i + 1] + dy));
                links.Add(link);
            }
        }

        /// <summary>Replaces the diagram's Tag, nodes and links with those in root.</summary>
        internal static void Replace(Diagram diagram, XElement root)
        {
            List<DiagramNode> nodes = new List<DiagramNode>();
            List<DiagramLink> links = new List<DiagramLink>();
            Read(diagram, root, 0, 0, nodes, links);
            object tag = ReadObject(root, "tag");
            diagram.Nodes.Clear();
            diagram.Tag = tag;
            foreach (DiagramNode node in nodes)
                diagram.Nodes.Add(node);
            foreach (DiagramLink link in links)
                diagram.AddLink(link, false);
        }

        private static XElement WriteNode(ShapeNode node)
        {
            RectangleF r = node.Bounds;
            XElement e = new XElement("Node",
                new XAttribute("bounds", Floats(new[] { r.X, r.Y, r.Width, r.Height })),
                new XAttribute("align", node.TextFormat.Alignment),
                new XAttribute("lineAlign", node.TextFormat.LineAlignment),
                new XAttribute("imageAlign", node.ImageAlign),
                new XAttribute("rotateImage", node.RotateImage),
                new XAttribute("rotateText", node.RotateText),
                new XAttribute("angle", Floats(new[] { node.RotationAngle })),
                new XAttribute("handles", node.EnabledHandles),
                new XAttribute("transparent", node.Transparent),
                new XAttribute("locked", node.Locked));
            WriteObject(e, "id", node.Id);
            WriteObject(e, "tag", node.Tag);
            WriteObject(e, "text", node.Text);
            WriteBrush(e, "brush", node.Brush);
            WriteBrush(e, "textBrush", node.TextBrush);
            if (node.Font != null)
            {
                e.Add(new XAttribute("font", node.Font.FontFamily.Name + ";" + Floats(new[] { node.Font.Size }) + ";"
                    + node.Font.Style + ";" + node.Font.Unit));
            }
            if (node.Image != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    node.Image.Save(stream, ImageFormat.Png);
                    e.Add(new XElement("Image", Convert.ToBase64String(stream.ToArray())));
                }
            }
            if (node.AnchorPattern != null)
            {
                XElement pattern = new XElement("Pattern");
                foreach (AnchorPoint p in node.AnchorPattern.Points)
                {
                    pattern.Add(new XElement("Point",
                        new XAttribute("x", Floats(new[] { p.X })), new XAttribute("y", Floats(new[] { p.Y })),
                        new XAttribute("xUnit", p.XUnit), new XAttribute("yUnit", p.YUnit),
                        new XAttribute("in", p.AllowIncoming), new XAttribute("out", p.AllowOutgoing),
                        new XAttribute("mark", p.MarkStyle), new XAttribute("color", p.Color.ToArgb())));
                }
                e.Add(pattern);
            }
            return e;
        }

        private static ShapeNode ReadNode(Diagram diagram, XElement e, float dx, float dy)
        {
            ShapeNode node = new ShapeNode(diagram);
            float[] r = ParseFloats((string)e.Attribute("bounds"));
            node.Bounds = new RectangleF(r[0] + dx, r[1] + dy, r[2], r[3]);
            node.TextFormat.Alignment = ParseEnum<StringAlignment>(e, "align");
            node.TextFormat.LineAlignment = ParseEnum<StringAlignment>(e, "lineAlign");
            node.ImageAlign = ParseEnum<ImageAlign>(e, "imageAlign");
            node.RotateImage = (bool)e.Attribute("rotateImage");
            node.RotateText = (bool)e.Attribute("rotateText");
            node.RotationAngle = ParseFloats((string)e.Attribute("angle"))[0];
            node.EnabledHandles = ParseEnum<AdjustmentHandles>(e, "handles");
            node.Transparent = (bool)e.Attribute("transparent");
            node.Locked = (bool)e.Attribute("locked");
            node.Id = ReadObject(e, "id");
            node.Tag = ReadObject(e, "tag");
            node.Text = (string)ReadObject(e, "text");
            node.Brush = ReadBrush(e, "brush");
            node.TextBrush = ReadBrush(e, "textBrush");
            string font = (string)e.Attribute("font");
            if (font != null)
            {
                string[] f = font.Split(';');
                node.Font = new Font(f[0], ParseFloats(f[1])[0], (FontStyle)Enum.Parse(typeof(FontStyle), f[2]),
                    (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), f[3]));
            }
            XElement image = e.Element("Image");
            if (image != null)
            {
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(image.Value)))
                using (Image read = Image.FromStream(stream))
                    node.Image = new Bitmap(read);
            }
            XElement pattern = e.Element("Pattern");
            if (pattern != null)
            {
                node.AnchorPattern = new AnchorPattern();
                foreach (XElement p in pattern.Elements("Point"))
                {
                    AnchorPoint point = new AnchorPoint(
                        ParseFloats((string)p.Attribute("x"))[0], ParseFloats((string)p.Attribute("y"))[0],
                        (bool)p.Attribute("in"), (bool)p.Attribute("out"),
                        ParseEnum<MarkStyle>(p, "mark"), Color.FromArgb((int)p.Attribute("color")));
                    point.XUnit = ParseEnum<UnitType>(p, "xUnit");
                    point.YUnit = ParseEnum<UnitType>(p, "yUnit");
                    node.AnchorPattern.Points.Add(point);
                }
            }
            return node;
        }

        /// <summary>Strings as they are; other values with their type, so that an enum comes
        /// back as that enum.</summary>
        private static void WriteObject(XElement e, string name, object value)
        {
            if (value == null)
                return;
            e.Add(new XAttribute(name, Convert.ToString(value, Invariant)));
            if (!(value is string))
                e.Add(new XAttribute(name + "Type", value.GetType().AssemblyQualifiedName));
        }

        private static object ReadObject(XElement e, string name)
        {
            string text = (string)e.Attribute(name);
            string typeName = (string)e.Attribute(name + "Type");
            if (text == null || typeName == null)
                return text;
            Type type = Type.GetType(typeName, true);
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, Invariant);
        }

        private static void WriteBrush(XElement e, string name, Brush brush)
        {
            if (brush != null)
                e.Add(new XAttribute(name, brush.GetType().Name + ":" + brush.Format()));
        }

        private static Brush ReadBrush(XElement e, string name)
        {
            string text = (string)e.Attribute(name);
            if (text == null)
                return null;
            int colon = text.IndexOf(':');
            Type type = typeof(Brush).Assembly.GetType("MindFusion.Drawing." + text.Substring(0, colon), true);
            return (Brush)Activator.CreateInstance(type, text.Substring(colon + 1));
        }

        private static T ParseEnum<T>(XElement e, string name)
        {
            return (T)System.Enum.Parse(typeof(T), (string)e.Attribute(name));
        }

        private static string Floats(IEnumerable<float> values)
        {
            return string.Join(" ", values.Select(v => v.ToString("R", Invariant)));
        }

        private static float[] ParseFloats(string text)
        {
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => float.Parse(v, Invariant)).ToArray();
        }
    }
}
