#region Using directives

using Meldanix.Data.Legacy;

#endregion

namespace Meldanix.Core.MedicalRecords.Kiosk.Data
{
    public class HL7ExportDestinationList : DataObjectList<HL7ExportDestination>
    {
        #region Constructors

        /// <summary>
        /// Typed list for selecting HL7ExportDestination rows.
        /// </summary>
        public HL7ExportDestinationList()
        {
        }
        #endregion 

    }
}
