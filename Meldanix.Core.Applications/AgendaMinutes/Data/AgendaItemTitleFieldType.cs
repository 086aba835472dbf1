/*
 * Wraps a FenteLor.amaitypextexttype row that links an agenda item type to a text type, exposing
 * both numbers and a Flags bitmask. IsTitle is a read-only view of one bit of Flags.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaItemTitleFieldType : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.amaitypextexttype>
    {
        public AgendaItemTitleFieldType()
        {
        }

        public AgendaItemTitleFieldType(FenteLor.amaitypextexttype agendaTextDataObject)
        {
            dataObject = agendaTextDataObject;
        }

        public long ItemTypeNum
        {
            get { return dataObject.agendaitemtypenum; }
            set { dataObject.agendaitemtypenum = value; }
        }

        public long TextTypeNum
        {
            get { return dataObject.texttypenum; }
            set { dataObject.texttypenum = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public bool IsTitle
        {
            // True when bit value 1 of Flags is set. For example, Flags 1 or 3 gives true and
            // Flags 2 gives false.
            get { return Meldanix.Common.FlagUtility.IsFlagSet(Flags, 1L); }
        }
    }
}
