// Stand-in for the diagramming library's PDF export (MindFusion.Diagramming.Export.PdfExporter):
// a small working replacement written for this program, not the library itself. PDFsharp writes
// the file.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace MindFusion.Diagramming.Export
{
    public class PdfExporter
    {
        public PdfExporter()
        {
            JpegImageQuality = 75;
        }

        public int JpegImageQuality { get; set; }

        /// <summary>Writes a one-page PDF holding a JPEG picture of what the diagram holds,
        /// painted as the view paints it, one diagram unit to one pixel at 96 dpi.</summary>
        public void Export(Diagram diagram, string fileName)
        {
            RectangleF area = diagram.ContentBounds();
            if (area.IsEmpty)
                area = diagram.Bounds;
            area.Inflate(10, 10);
            MemoryStream jpeg = new MemoryStream();
            using (Bitmap bitmap = new Bitmap((int)area.Width, (int)area.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.TranslateTransform(-area.X, -area.Y);
                    diagram.Draw(g, area, false);
                }
                ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                EncoderParameters parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)JpegImageQuality);
                bitmap.Save(jpeg, codec, parameters);
            }
            jpeg.Position = 0;
            PdfDocument document = new PdfDocument();
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(area.Width * 72 / 96);
            page.Height = XUnit.FromPoint(area.Height * 72 / 96);
            using (XGraphics gfx = XGraphics.FromPdfPage(page))
            using (XImage image = XImage.FromStream(jpeg))
                gfx.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
            document.Save(fileName);
        }
    }
}
