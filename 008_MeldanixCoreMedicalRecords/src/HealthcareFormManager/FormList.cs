using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;


namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    public class FormList : DataObjectList<Form>
    {
        public FormList(
        ) : base()
        { }
    }
}
