/*
 * Holds the shared base for every annotation type. Initialize takes placement data given in image
 * units at a DPI. It converts that data against the page's CropBox into PDF coordinates, then
 * calls the subclass's createAnnotation, which builds the PDFL object in Annotation. Callers then
 * style the annotation through pass-through setters, several of which write raw PDF dictionary
 * entries. Dispose ends the object's life: it forces the ReadOnly and Print flags, regenerates the
 * appearance, releases the annotation and updates the page content, in that order.
 */
using System;
using System.Drawing;
using Datalogics.PDFL;
using Color = System.Drawing.Color;

namespace Meldanix.PDF.Annotations
{
    /// <summary>
    /// Placement input for Initialize. BoundingBox, StartPoint and EndPoint are converted using DPI
    /// and the page's CropBox. Image is read only by annotation types that draw a picture.
    /// </summary>
    public class PDFAnnotationProperties
    {
        public Page PDFPage { get; set; }
        public Rectangle BoundingBox { get; set; }
        public System.Drawing.Point StartPoint { get; set; }
        public System.Drawing.Point EndPoint { get; set; }
        public Meldanix.Drawing.IImage Image { get; set; }
        public int DPI { get; set; }
    }

    public abstract class PDFAnnotation<T> : IAnnotationInitializer, IAnnotation where T : Annotation
    {
        private PDFAnnotationProperties _pdfAnnotationProperties;
        private bool _isDisposed = false;

        /// <summary>
        /// Subclasses build their PDFL object here and normally assign it to Annotation. A subclass
        /// that draws straight into page content can leave Annotation null.
        /// </summary>
        protected abstract void createAnnotation();

        protected Datalogics.PDFL.Point StartPoint { get; private set; }
        protected Datalogics.PDFL.Point EndPoint { get; private set; }
        /// <summary>
        /// Read on demand from the stored properties, so it is only usable after Initialize.
        /// </summary>
        protected Meldanix.Drawing.IImage Image => _pdfAnnotationProperties.Image;
        protected Page DatalogicsPage => _pdfAnnotationProperties.PDFPage;
        internal Rect BoundingBox { get; private set; }

        public void Initialize(PDFAnnotationProperties properties)
        {
            _pdfAnnotationProperties = properties;
            // Converts the source rectangle into PDF page coordinates using the page's CropBox and
            // the DPI.
            BoundingBox = PDFConvert.ToPDFCoordinates(properties.PDFPage.CropBox,
                properties.BoundingBox.X, properties.BoundingBox.Y, properties.BoundingBox.Width, properties.BoundingBox.Height,
                properties.DPI);

            StartPoint = PDFConvert.ToDatalogicsPoint(properties.PDFPage.CropBox,
                properties.StartPoint.X, properties.StartPoint.Y,
                properties.DPI);

            EndPoint = PDFConvert.ToDatalogicsPoint(properties.PDFPage.CropBox,
                properties.EndPoint.X, properties.EndPoint.Y,
                properties.DPI);

            // Runs last, because subclasses read BoundingBox, StartPoint, EndPoint and
            // DatalogicsPage, which are only ready at this point.
            createAnnotation();
        }

        /// <summary>
        /// Null until createAnnotation assigns it. Every pass-through member below fails if it is
        /// read before then.
        /// </summary>
        public T Annotation { get; protected set; }

        // Title (PDF dictionary string) - annotation author
        public string Author
        {
            get { return Annotation.Title; }
            set { Annotation.Title = value; }
        }
        // Annotation transparency. A value of 0.0 indicates complete (100%) transparency. A value of 1.0 indicates complete
        // opacity (0% transparency). Setting this value takes effect when the annotation is selected or the parent PDF is
        //updated ( for example, by calling the Page.Update( ) or Annotation.GenerateAppearance( ) methods).
        public double Opacity
        {
            get { return Annotation.Opacity; }
            set
            {
                // Values outside 0.0 to 1.0 are logged and ignored rather than thrown. For
                // example, 1.5 leaves the previous opacity in place.
                if (value >= 0.0 && value <= 1.0)
                {
                    Annotation.Opacity = value;
                    return;
                }

                Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage("Trying to set annotation opacity out of range [0.0, 1.0]");
            }
        }

        public void SetColor(Color color)
        {
            Annotation.Color = PDFConvert.ToDatalogicsColor(color);
        }

        public void SetFillColor(Color color)
        {
            Annotation.InteriorColor = PDFConvert.ToDatalogicsColor(color);
        }

        public void SetLastModifiedDateTime(DateTime datetime)
        {
            SetPDFDictStringProperty(PDFKeyNames.Annotations.LASTMODIFIEDDATE, PDFConvert.ToDataLogicsDateTimeString(datetime));
        }

        public void SetFlag(AnnotationFlags flag, bool @set)
        {
            if (@set)
            {
                // Bitwise OR adds the flag and keeps every other flag already set.
                Annotation.Flags |= flag;
            }
            else
            {
                // AND with the complement clears only this flag.
                Annotation.Flags &= ~flag;
            }
        }

        public void SetPDFDictStringProperty(string keyName, string value)
        {
            // The string is encoded against the page's document before it is stored under the key.
            PDFString pdfValue = PDFConvert.ToDatalogicsString(DatalogicsPage.PDFDict.Document, value, false, false);
            SetPDFDictProperty(keyName, pdfValue);
        }

        public void SetPDFDictProperty(string keyName, PDFObject pdfObject)
        {
            try
            {
                Annotation.PDFDict.Put(keyName, pdfObject);
            }
            catch (Exception e)
            {
                // The key and the concrete annotation type go into the log, and then the original
                // exception is rethrown unchanged.
                Meldanix.Logging.DiagnosticsLogger.WriteErrorMessage(string.Format("Failed to set the {0} for the annotation of type {1}: {2}", keyName, typeof(T).Name, e.Message));
                throw;
            }
        }

        public void SetText(string value)
        {
            // Writes the annotation's Contents entry rather than a typed property.
            SetPDFDictStringProperty(PDFKeyNames.Annotations.CONTENTS, value);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            //dont dispose twice if this method gets called twice
            if (_isDisposed)
                return;

            // Annotation is null for types that only draw into page content. For those, only the
            // page update below runs.
            if (Annotation != null)
            {
                // Flags are set before the appearance is generated, so the final appearance
                // reflects them.
                SetRequiredAnnotationFlags();
                Annotation.NormalAppearance = Annotation.GenerateAppearance();
                Annotation.Dispose();
            }
            

            // This runs even without an annotation, so content added by createAnnotation, such as
            // a stamp image, is written to the page.
            DatalogicsPage.UpdateContent();
            // The disposed flag is set only after every step succeeds. If a step throws, a later
            // Dispose call runs the whole sequence again.
            _isDisposed = true;
        }

        private void SetRequiredAnnotationFlags()
        {
            //set AnnotationFlags.ReadOnly to true
            SetFlag(AnnotationFlags.ReadOnly, true);

            //set AnnotationFlags.Print to true
            SetFlag(AnnotationFlags.Print, true);
        }
    }
}
