using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    /// <summary>
    /// Chart search used by the form manager.
    /// </summary>
    internal class ChartSearchViewModel : ChartSearchViewModelBase
    {
        internal ChartSearchViewModel(Session session) : base(session)
        {

        }

        /// <summary>
        /// Left empty so that opening a chart from here never fails on client privileges.
        /// </summary>
        protected override void CheckPrivileges(Session session)
        {
            //dont check for client privs on java
        }
    }
}
