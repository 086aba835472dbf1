/*
 * Exposes viewer settings kept in a backing element as typed properties. Each bool property reads
 * and writes one named value through ModelBase's GetValue and SetValue. The script list is a
 * ModelListBase rebuilt over the stored element list. The string key, not the property name,
 * decides which stored value is used, so renaming a key changes the entry that is read and
 * written.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// The image viewer's document properties: what may be drawn on or changed, and the cross-reference scripts.
    /// </summary>
    public class ImageViewerProperties : ModelBase
    {
        public ImageViewerProperties()
        {
        }
        public ImageViewerProperties(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public bool AllowMarkups
        {
            get { return GetValue<bool>("AllowMarkups"); }
            set { SetValue("AllowMarkups", value); }
        }
        public bool IsImageRenderedPDF
        {
            get { return GetValue<bool>("IsImageRenderedPDF"); }
            set { SetValue("IsImageRenderedPDF", value); }
        }
        public bool AllowRedactionBitmaps
        {
            get { return GetValue<bool>("AllowRedactionBitmaps"); }
            set { SetValue("AllowRedactionBitmaps", value); }
        }
        public bool CanEditDocument
        {
            get { return GetValue<bool>("CanEditDocument"); }
            set { SetValue("CanEditDocument", value); }
        }
        public Meldanix.Common.Core.ModelListBase<DocumentScript> CrossReferenceScripts
        {
            // Each read builds a new ModelListBase around the stored element list, so two reads
            // give two different wrapper objects. Assigning null stores null in place of the
            // element list.
            get { return new Meldanix.Common.Core.ModelListBase<DocumentScript>(GetValue<Meldanix.Types.ElementList>("CrossReferenceScripts")); }
            set { SetValue("CrossReferenceScripts", value == null ? null : value.BackingElementList); }
        }
    }
}
