using System;
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Department row wrapper, addressable by ID and by name for cached-list lookups.
    /// </summary>
    public class PlanDepartment : DataObjectContainer<eplandepartment>, IDataIndexedById, IDataIndexedByName
    {
        #region Constructors

        public PlanDepartment ()
        {
        }

        public PlanDepartment (eplandepartment department)
        {
            this.dataObject = department;
        }

        #endregion
        #region Properties

        public long ID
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

        public string Name
        {
            get
            {
                return dataObject.epdeptname;
            }
            set
            {
                dataObject.epdeptname = value;
            }
        }

        public string Prefix
        {
            get
            {
                return dataObject.epprefixpart;
            }
            set
            {
                dataObject.epprefixpart = value;
            }
        }

        public long Flags
        {
            get
            {
                return dataObject.flags;
            }
            set
            {
                dataObject.flags = value;
            }
        }

        /// <summary>
        /// Not backed by the data object, so it is not saved with the row and starts false on every
        /// load.
        /// </summary>
        public bool IsDefault { get; set; }

        #endregion

        /// <summary>
        /// These helpers act for the session's user and open a new data access object on each call.
        /// </summary>
        public static PlanDepartmentList GetDepartmentsForCurrentUser(Session session)
        {
            PlanDepartmentDataAccess pda = new PlanDepartmentDataAccess(session);
            return pda.GetDepartmentsForUser(session.User.ID);
        }

        public static EPlanUserxDepartment GetDefaultDepartmentForCurrentUser(Session session)
        {
            PlanDepartmentDataAccess pda = new PlanDepartmentDataAccess(session);
            return pda.GetDefaultDepartmentForUser(session.User.ID);
        }

        public static void SetDefaultDepartmentForCurrentUser(Session session, long departmentID)
        {
            PlanDepartmentDataAccess pda = new PlanDepartmentDataAccess(session);
            pda.SetDefaultDepartmentForUser(session.User.ID, departmentID);
        }

        /// <summary>
        /// Only clears the flag if that department is the user's current default; otherwise nothing
        /// changes.
        /// </summary>
        public static void ClearDefaultDepartmentForCurrentUser(Session session, long departmentID)
        {
            PlanDepartmentDataAccess pda = new PlanDepartmentDataAccess(session);
            pda.ClearDefaultDepartmentForUser(session.User.ID, departmentID);
        }

        public static PlanDepartmentList GetDepartments(Session session)
        {
            PlanDepartmentDataAccess pda = new PlanDepartmentDataAccess(session);
            return pda.GetDepartments();
        }


        public static Dictionary<long, string> GetUsersForDepartment(Session session, long departmentID)
        {
            PlanDepartmentDataAccess pda = new PlanDepartmentDataAccess(session);
            return pda.GetUsersForDepartment(departmentID);
        }

        // This method is not a standard paradigm in OnBase. It does not get a collection from the session; rather it pulls the collection from the datasource
        // although it does cache it in the session. The reason for this is that department information really is global to OnBase, not user-specific, and
        // so to maintain a single instance of the department list it is safer to keep it in the session than in the user settings or a custom task pane item.
        // Please DO NOT follow this as a patern for caching collections in sessions.
        public static PlanDepartmentList GetAllDepartmentsList(string datasourcename)
        {
            return CoreUtility.GetDatasourceCollection<PlanDepartmentList>(datasourcename,
                _allDepartmentsLoader,
                CacheKey.PlanDepartmentList);
        }

        private static PlanDepartmentList loadAllDepartments(string datasourcename)
        {
            PlanReviewDataAccess pda = new PlanReviewDataAccess(datasourcename);
            return pda.GetAllDepartmentsList();
        }

        /// <summary>
        /// Reads the datasource-wide list, so a department is found whatever user owns the session.
        /// </summary>
        public static PlanDepartment GetDepartmentByIDFromCachedList(Session session, long departmentID)
        {
            return GetAllDepartmentsList(session.DataSourceName).Find(departmentID);
        }

        #region Static Variables

        /// <summary>
        /// A single shared loader keyed by datasource name, so every session on a datasource shares
        /// one loaded list.
        /// </summary>
        private static DatasourceLoader<PlanDepartmentList> _allDepartmentsLoader =
            new DatasourceLoader<PlanDepartmentList>(loadAllDepartments);

        #endregion
    }

    /// <summary>
    /// Typed list of departments that supports Find by ID.
    /// </summary>
    public class PlanDepartmentList : DataObjectList<PlanDepartment> {}
}
