using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Common.Canvas
{
    /// <summary>
    /// The columns of a document list together with the serializer that writes each document's
    /// values under the columns' names.
    /// </summary>
    public class DocumentDisplayColumns
    {
        private static readonly DocumentDisplayColumns _default = new DefaultDocumentDisplayColumns();

        public DocumentDisplayColumns(ElementList displayColumns, ElementSerializer<IDocument> serializer)
        {
            DisplayColumns = displayColumns;
            Serializer = serializer;
        }

        /// <summary>
        /// The columns of a document list that has no display columns of its own.
        /// </summary>
        public static DocumentDisplayColumns Default
        {
            get { return _default; }
        }

        public ElementList DisplayColumns { get; }

        public ElementSerializer<IDocument> Serializer { get; }
    }
}
