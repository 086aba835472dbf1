/*
 * Maps an agenda item text type to a keyword type. The FenteLor.amtexttypexkeymap row is the
 * backing object, and extra values from the item type to text type link row and the text type row
 * are kept alongside it. AgendaItemXTextTypeId, KeywordTypeId and Flags live in the mapping row.
 * AgendaItemTypeId, TextTypeId and TextTypeDescription live in private fields exposed through the
 * VirtualColumn attributes. Only the three-row constructor fills those fields; the parameterless
 * one leaves them at 0 and null until set.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    [Meldanix.Data.Legacy.VirtualColumnAttribute("agendaitemtypenum", Meldanix.Data.DataType.Integer, 0, Property = "_agendaItemTypeId")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("texttypenum", Meldanix.Data.DataType.Integer, 0, Property = "_textTypeId")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("agendatextdesc", Meldanix.Data.DataType.String, Property = "_textTypeDescription")]
    public class AgendaItemTextTypeKeywordMapping : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<FenteLor.amtexttypexkeymap>
    {
        /// <summary>
        /// These private fields back the virtual columns declared above. Because they are not part
        /// of amtexttypexkeymap, setting them changes only this object.
        /// </summary>
        private long _agendaItemTypeId;
        private long _textTypeId;
        private string _textTypeDescription;

        public AgendaItemTextTypeKeywordMapping()
        {
        }

        /// <summary>
        /// Copies the item type number from the link row and the text type number and description
        /// from the text type row. Any null argument throws NullReferenceException when its field
        /// is read.
        /// </summary>
        public AgendaItemTextTypeKeywordMapping(FenteLor.amtexttypexkeymap amtexttypexkeymap, FenteLor.amaitypextexttype amaitypextexttype, FenteLor.amagendatexttype amagendatexttype)
        {
            dataObject = amtexttypexkeymap;
            AgendaItemTypeId = amaitypextexttype.agendaitemtypenum;
            TextTypeId = amagendatexttype.texttypenum;
            TextTypeDescription = amagendatexttype.agendatextdesc;
        }

        public long AgendaItemXTextTypeId
        {
            get { return dataObject.aitypextxttypenum; }
            set { dataObject.aitypextxttypenum = value; }
        }

        public long AgendaItemTypeId
        {
            get { return _agendaItemTypeId; }
            set { _agendaItemTypeId = value; }
        }

        public long TextTypeId
        {
            get { return _textTypeId; }
            set { _textTypeId = value; }
        }

        /// <summary>
        /// Reads and writes the keyword type directly on the mapping row, unlike the type ids
        /// above.
        /// </summary>
        public long KeywordTypeId
        {
            get { return dataObject.keytypenum; }
            set { dataObject.keytypenum = value; }
        }

        public string TextTypeDescription
        {
            get { return _textTypeDescription; }
            set { _textTypeDescription = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }
    }
}
