/*
 * Wraps a FenteLor.amaistatustype row as an agenda item status type with its name, status type
 * number, two icon item ids and a Flags bitmask. The stored properties pass straight through to
 * the row. IsDefault and IsReadOnly are read-only views that test single bits of Flags, so
 * changing them means setting Flags. AgendaItemStatusTypeList looks types up by ID and by
 * IsDefault.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaItemStatusType : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<FenteLor.amaistatustype>
    {
        public long ID
        {
            get { return dataObject.amaistatustypenum; }
            set { dataObject.amaistatustypenum = value; }
        }

        public string Name
        {
            get { return dataObject.amaistatustypename; }
            set { dataObject.amaistatustypename = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public long StatusType
        {
            get { return dataObject.amstatustype; }
            set { dataObject.amstatustype = value; }
        }

        public long StlgIconItemID
        {
            get { return dataObject.amaistlgiconitemnum; }
            set { dataObject.amaistlgiconitemnum = value; }
        }

        public long StsmIconItemID
        {
            get { return dataObject.amaistsmiconitemnum; }
            set { dataObject.amaistsmiconitemnum = value; }
        }

        public bool IsDefault
        {
            // Tests bit value 1 of Flags. For example, Flags 3 gives IsDefault true and IsReadOnly
            // true, while Flags 2 gives only IsReadOnly.
            get { return Meldanix.Common.FlagUtility.IsFlagSet(Flags, 1L); }
        }

        public bool IsReadOnly
        {
            // Tests bit value 2 of Flags, independent of the default bit.
            get { return Meldanix.Common.FlagUtility.IsFlagSet(Flags, 2L); }
        }

        public AgendaItemStatusType()
        {
        }
    }
}
