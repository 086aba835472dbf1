/*
 * Typed list of meeting-type-to-text-type links, adding nothing beyond the base list.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingTypeXSectionTextTypeList : DataObjectList<MeetingTypeXSectionTextType>
    {
        #region ~ Constructors ~

        public MeetingTypeXSectionTextTypeList()
        {
        }

        #endregion
    }
}
