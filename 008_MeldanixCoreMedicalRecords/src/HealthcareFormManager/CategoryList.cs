using Meldanix.Data;
using Meldanix.Data.Legacy;


namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// Typed list of packet categories.
    /// </summary>
    public class CategoryList : DataObjectList<Category>
    {
        public CategoryList(
        ) : base()
        { }
    }
}
