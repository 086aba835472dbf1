/*
 * Wraps a row that maps an agenda item type field to a keyword type, through four properties that
 * each pass straight to one column. The class carries ElementSerialization.Both, and those four
 * properties carry the element field attribute, which marks them for element serialisation.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Serialised through the element fields marked on its properties.
    /// </summary>
    [Meldanix.Types.Emit.ElementClassAttribute(Meldanix.Types.Emit.ElementSerialization.Both)]
    public class AgendaItemTypeKeywordMap : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<FenteLor.amaitypekeymap>
    {
        /// <summary>
        /// Keyword map from an item type field to a keyword type.
        /// </summary>
        public AgendaItemTypeKeywordMap()
        {
        }

        /// <summary>
        /// Stores the given row as the data object; the setters below write into it.
        /// </summary>
        public AgendaItemTypeKeywordMap(FenteLor.amaitypekeymap keywordMap)
        {
            dataObject = keywordMap;
        }

        /// <summary>
        /// Both FieldId and AgendaItemTypeId are needed to say which field of which item type is
        /// mapped.
        /// </summary>
        [Meldanix.Types.Emit.ElementFieldAttribute]
        public long FieldId
        {
            get { return dataObject.aitypefieldid; }
            set { dataObject.aitypefieldid = value; }
        }

        [Meldanix.Types.Emit.ElementFieldAttribute]
        public long AgendaItemTypeId
        {
            get { return dataObject.agendaitemtypenum; }
            set { dataObject.agendaitemtypenum = value; }
        }

        [Meldanix.Types.Emit.ElementFieldAttribute]
        public long KeywordTypeId
        {
            get { return dataObject.keytypenum; }
            set { dataObject.keytypenum = value; }
        }

        [Meldanix.Types.Emit.ElementFieldAttribute]
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }
    }
}
