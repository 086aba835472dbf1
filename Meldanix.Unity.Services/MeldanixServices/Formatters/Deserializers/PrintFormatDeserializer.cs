using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Deserialization implementation for PrintFormat objects.
    /// </summary>
    internal class PrintFormatDeserializer : FullDeserializer<PrintFormat, PrintFormatList>
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="application">Application associated with the deserialized object.</param>
        public PrintFormatDeserializer(Application application) : base(application)
        {
        }

        /// <summary>
        /// Creates a new, empty list of PrintFormat objects.
        /// </summary>
        /// <returns>New, empty PrintFormatList object.</returns>
        public override PrintFormatList CreateItemList()
        {
            return new PrintFormatList();
        }

        /// <summary>
        /// Deserializes the serialized form of a PrintFormat object into
        /// a PrintFormat object.
        /// </summary>
        /// <param name="element">ElementObject containing the serialized PrintFormat object.</param>
        /// <returns>New PrintFormat object.</returns>
        public override PrintFormat Deserialize(Element element)
        {
            // Margins, gutters and counts are stored as received. When Orientation is absent, it
            // defaults to Portrait.
            return new PrintFormat(Application)
            {
                BottomMargin = element.GetLong("BottomMargin"),
                ID = element.GetID("ID"),
                FontID = element.GetID("FontID"),
                HorizontalGutter = element.GetLong("HorizontalGutter"),
                LeftMargin = element.GetLong("LeftMargin"),
                Name = element.GetName("Name"),
                NumberOfPrintColumns = element.GetLong("NumberOfPrintColumns"),
                NumberOfPrintRows = element.GetLong("NumberOfPrintRows"),
                Orientation = element.GetEnum("Orientation", PrintOrientation.Portrait),
                OverlayFaxCompatible = element.GetBool("OverlayFaxCompatible"),
                OverlayDocumentID = element.GetID("OverlayID"),
                PrintAnnotationOnDocument = element.GetBool("PrintAnnotationOnDocument"),
                PrintCurrentPageInHeader = element.GetBool("PrintCurrentPageInHeader"),
                PrintDateInHeader = element.GetBool("PrintDateInHeader"),
                PrintTimeInHeader = element.GetBool("PrintTimeInHeader"),
                PrintNoteTextAfterDocument = element.GetBool("PrintNoteTextAfterDocument"),
                PrintNoteTextOnDocument = element.GetBool("PrintNoteWindowOnDocument"),
                PrintTotalPagesInHeader = element.GetBool("PrintTotalPagesInHeader"),
                RightMargin = element.GetLong("RightMargin"),
                ShowDocumentOverlay = element.GetBool("ShowDocumentOverlay"),
                TopMargin = element.GetLong("TopMargin"),
                VerticalGutter = element.GetLong("VerticalGutter")
            };
        }
    }
}
