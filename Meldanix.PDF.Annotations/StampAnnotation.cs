/*
 * Places an image on the page instead of creating a PDF annotation. The image is resized to the
 * bounding box, encoded as PNG in memory, loaded as a PDFL image and positioned there. Annotation
 * stays null, so the base Dispose only updates the page content.
 */
using System.Drawing;
using System.IO;
using Datalogics.PDFL;
using Image = Meldanix.Drawing.IImage;

namespace Meldanix.PDF.Annotations
{
    internal class StampAnnotation : PDFAnnotation<Annotation>, IStampAnnotation
    {
        protected override void createAnnotation()
        {
            // The bounding box size is in PDF units, truncated to whole numbers, so the image's
            // pixel size matches the box's point size.
            Image.Resize((long)BoundingBox.Width, (long)BoundingBox.Height);
            var saveProps = new Meldanix.Drawing.ImageSaveProps { FileType = Meldanix.Drawing.ImageFileType.Png };
            using (MemoryStream ms = Image.SaveToMemoryStream(saveProps))
            {
                using (Datalogics.PDFL.Image newPDFImage = new Datalogics.PDFL.Image(ms))
                {
                    // URy minus Height gives the bottom edge, so the image's lower-left corner
                    // lands on the box's lower-left corner.
                    newPDFImage.Translate(BoundingBox.LLx, BoundingBox.URy - BoundingBox.Height);
                    DatalogicsPage.Content.AddElement(newPDFImage);
                }
            }
        }
    }
}
