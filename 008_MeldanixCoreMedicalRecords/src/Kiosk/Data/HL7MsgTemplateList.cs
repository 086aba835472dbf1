#region Using directives

using Meldanix.Data.Legacy;

#endregion

namespace Meldanix.Core.MedicalRecords.Kiosk.Data
{
    public class HL7MsgTemplateList : DataObjectList<HL7MsgTemplate>
    {
        #region Constructors

        /// <summary>
        /// Typed list for selecting HL7MsgTemplate rows.
        /// </summary>
        public HL7MsgTemplateList()
        {
        }
        #endregion 

    }
}
