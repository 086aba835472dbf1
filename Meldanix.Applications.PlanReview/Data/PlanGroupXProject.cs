/*
 * Wraps an eplangroupxproject row, exposing its group number, project number and privilege value
 * as typed properties; the list type adds nothing to its base.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanGroupXProject : DataObjectContainer< eplangroupxproject >
    {
        #region Constructors
        public PlanGroupXProject() { }

        public PlanGroupXProject( eplangroupxproject eplangroupxproject )
        {
            dataObject = eplangroupxproject;
        }
        #endregion

        #region Properties

        public long ECGroupID
        {
            get { return dataObject.ecgroupnum; }
            set { dataObject.ecgroupnum = value; }
        }
        public long ProjectID
        {
            get { return dataObject.epprojectnum; }
            set { dataObject.epprojectnum = value; }
        }
        /// <summary>
        /// The row stores privileges as a long, so the getter casts it to the Privilege enum and
        /// the setter casts it back; numbers with no named member keep their numeric value.
        /// </summary>
        public PlanProjectPrivileges.Privilege Privileges
        {
            get { return (PlanProjectPrivileges.Privilege) dataObject.epprivileges; }
            set { dataObject.epprivileges = (long)value; }
        }
        #endregion ~ Properties
    }
    public class PlanGroupXProjectList : DataObjectList< PlanGroupXProject >
    {
    }
}
