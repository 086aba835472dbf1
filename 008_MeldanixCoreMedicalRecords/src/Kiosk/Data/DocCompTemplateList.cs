#region Using directives

using Meldanix.Data.Legacy;

#endregion

namespace Meldanix.Core.MedicalRecords.Kiosk.Data
{
        // Define collection class to encapsulate a list of DocCompTemplate objects

    public class DocCompTemplateList : DataObjectList<DocCompTemplate>
    {
        #region Constructors

        /// <summary>
        /// Typed list for selecting DocCompTemplate rows.
        /// </summary>
        public DocCompTemplateList()
        {
        }
        #endregion 

    }
}
