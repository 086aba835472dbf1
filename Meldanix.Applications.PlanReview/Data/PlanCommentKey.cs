/*
 * Wraps one eplancommentkey row and exposes its department ID, project ID and key value as
 * read-write properties that pass straight through to the row's columns. EPlanCommentKeyList holds
 * collections of these wrappers.
 */
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanCommentKey : DataObjectContainer<eplancommentkey>
    {

        #region Properties

        public long DepartmentID
        {
            get
            {
                return dataObject.epdepartmentnum;
            }
            set
            {
                dataObject.epdepartmentnum = value;
            }
        }


        public long ProjectID
        {
            get
            {
                return dataObject.epprojectnum;
            }
            set
            {
                dataObject.epprojectnum = value;
            }
        }


        /// <summary>
        /// Stored as a long and passed through unchanged; no range or uniqueness is enforced here.
        /// </summary>
        public long KeyValue
        {
            get
            {
                return dataObject.epkeyvalue;
            }
            set
            {
                dataObject.epkeyvalue = value;
            }
        }

        #endregion
    }

    public class EPlanCommentKeyList : DataObjectList<PlanCommentKey> { }
}
