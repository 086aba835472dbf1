/*
 * Wraps one agenda item type row and exposes its number, name and flags, and can turn it into an
 * Element whose property keys are the schema's column names. The static helpers create a
 * DataAccess for each call, to ask whether the type allows a supporting document type and to load
 * its keyword and text-type mappings. FromName and FromId find a type by scanning the list that
 * AgendaItemTypeList.GetList returns for the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Each property reads and writes the wrapped row directly, so a change shows up in the row
    /// that is later saved or copied into an Element.
    /// </summary>
    public class AgendaItemType : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.amagendaitemtype>
    {
        public AgendaItemType()
        {
        }

        public AgendaItemType(FenteLor.amagendaitemtype itemType)
        {
            dataObject = itemType;
        }

        public long ID
        {
            get { return dataObject.agendaitemtypenum; }
            set { dataObject.agendaitemtypenum = value; }
        }

        public string AgendaItemTypeName
        {
            get { return dataObject.agendaitemtypname; }
            set { dataObject.agendaitemtypname = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Keys are the schema's column names, so consumers read the element by those names.
        /// </summary>
        public Meldanix.Types.Element ToElement()
        {
            Meldanix.Types.Element element = new Meldanix.Types.Element("AgendaItemType");
            ((System.Collections.IDictionary)element.Properties).Add(FenteLor.amagendaitemtype.Columns.AGENDAITEMTYPENUM, ID);
            ((System.Collections.IDictionary)element.Properties).Add(FenteLor.amagendaitemtype.Columns.AGENDAITEMTYPNAME, AgendaItemTypeName);
            ((System.Collections.IDictionary)element.Properties).Add(FenteLor.amagendaitemtype.Columns.FLAGS, Flags);
            return element;
        }

        /// <summary>
        /// Counts link rows for the pair, so true means one or more links exist.
        /// </summary>
        public static bool DoesTypeUseSupportingDocumentType(Meldanix.Core.Session session, long agendaItemTypeId, long supportingDocumentTypeId)
        {
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.DoesAgendaItemTypeUseSupportingDocumentType(agendaItemTypeId, supportingDocumentTypeId);
        }

        public static AgendaItemTypeKeywordMapList GetAgendaItemTypeKeywordMaps(Meldanix.Core.Session session, long agendaItemTypeId)
        {
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.GetAgendaItemFieldMappings(agendaItemTypeId);
        }

        /// <summary>
        /// These mappings go through the type's text-type links, so each entry carries the keyword
        /// map, the link and the text type row.
        /// </summary>
        public static AgendaItemTextTypeKeywordMappingList GetAgendaItemTextTypeMappings(Meldanix.Core.Session session, long agendaItemTypeId)
        {
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.GetAgendaTextTypeFieldMappings(agendaItemTypeId);
        }

        /// <summary>
        /// Case-insensitive match by name using invariant culture; null or empty names return null
        /// without loading the list.
        /// </summary>
        public static AgendaItemType FromName(Meldanix.Core.Session session, string typeName)
        {
            AgendaItemType result = null;
            if (Meldanix.StringUtils.IsNotNullOrEmpty(typeName))
            {
                // Returns the first match in list order when names differ only by case.
                foreach (AgendaItemType itemType in (IEnumerable<AgendaItemType>)AgendaItemTypeList.GetList(session))
                {
                    // Example: "Consent" matches a stored "CONSENT". A stored null name never
                    // matches, because Equals on a non-null string with null returns false.
                    if (typeName.Equals(itemType.AgendaItemTypeName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result = itemType;
                        break;
                    }
                }
            }
            return result;
        }

        public static AgendaItemType FromId(Meldanix.Core.Session session, long id)
        {
            AgendaItemType result = null;
            // Ids of 0 or below return null without touching the cache.
            if (id > 0L)
            {
                // Example: id 12 returns the first listed type whose ID is 12, or null when the
                // list has none.
                result = ((IEnumerable<AgendaItemType>)AgendaItemTypeList.GetList(session)).FirstOrDefault(x => x.ID == id);
            }
            return result;
        }
    }
}
