using System;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Common.Canvas
{
    /// <summary>
    /// The columns of a document list with no display columns of its own: the document type icon,
    /// the document name and the document date. Each document also carries its id and document type
    /// id, which have no column.
    /// </summary>
    public class DefaultDocumentDisplayColumns : DocumentDisplayColumns
    {
        public DefaultDocumentDisplayColumns()
            : base(CreateColumns(), CreateSerializer())
        {
        }

        private static ElementList CreateColumns()
        {
            return new DisplayColumnList()
                .AddDisplayColumn(new DisplayColumn("icon", Strings.GetString("STR_RC_ICON"), 50L, false, false, true))
                .AddDisplayColumn(new DisplayColumn("name", Strings.GetString("STR_RC_DOCUMENTNAME")) { Size = DisplayColumn.SizeInfo.StarSizedColumn(1) })
                .AddDisplayColumn(new DisplayColumn("documentdate", Strings.GetString("STR_RC_DOCUMENTDATE"), 100L, true));
        }

        private static ElementSerializer<IDocument> CreateSerializer()
        {
#pragma warning disable 618
            return ElementSerializerFactory.BuildSerializer<IDocument>()
#pragma warning restore 618
                .AddValue<long>("icon", doc => doc.IconID)
                .AddValue<long>("id", doc => doc.ID)
                .AddValue<long>("doctypeid", doc => doc.DocumentType.ID)
                .AddValue<string>("name", doc => doc.Name)
                .AddValue<DateTime>("documentdate", doc => doc.DocumentDate)
                .CreateSerializer();
        }
    }
}
