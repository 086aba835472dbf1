/*
 * Declares the public contracts the annotation classes expose. IAnnotationInitializer sets an
 * annotation up from placement properties. IAnnotation and its subtypes then style it. Disposal,
 * through IDisposable, is where the annotation's appearance is finalized on the page.
 */
using System.Drawing;
using Datalogics.PDFL;
using Color = System.Drawing.Color;

namespace Meldanix.PDF.Annotations
{
    public interface ITextAnnotation : IAnnotation
    {
        void SetIcon(TextAnnotationIconType iconType);
    }

    /// <summary>
    /// Disposing an implementation marks the annotation read-only and printable, regenerates its
    /// appearance and updates the page content. Skipping Dispose leaves those steps undone.
    /// </summary>
    public interface IAnnotation : System.IDisposable
    {
        string Author { get; set; }
        double Opacity { get; set; }
        void SetColor(Color color);
        void SetFillColor(Color color);
        void SetLastModifiedDateTime(System.DateTime datetime);
        void SetFlag(AnnotationFlags flag, bool set);
        void SetPDFDictStringProperty(string keyName, string value);
        void SetText(string value);
    }

    public interface ILineAnnotation : IAnnotation
    {
        void SetWidth(double width);
    }

    public interface IFreeTextAnnotation : IAnnotation
    {
        void GenerateAppearance();
        Rect Rect { get; set; }
        double FontSize { get; set; }
        string FontFace { get; set; }
        void SetTextColor(Color color);
    }

    public interface IAnnotationInitializer
    {
        /// <summary>
        /// This must run before any IAnnotation member is used, because the underlying annotation
        /// object is only created inside it.
        /// </summary>
        void Initialize(PDFAnnotationProperties properties);
    }
}
