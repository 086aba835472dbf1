using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Contains one or more AutomaticDocumentDeficiencyTypes.
    /// </summary>
    public class AutomaticDocumentDeficiencyTypeList : DataObjectList<AutomaticDocumentDeficiencyType>
    {
        #region Constructors

        /// <summary>
        ///     Constructor
        /// Implicitly calls DataObjectListBase() constructor.
        /// </summary>
        public AutomaticDocumentDeficiencyTypeList()
        {
        }

        #endregion Constructors
    }
}
