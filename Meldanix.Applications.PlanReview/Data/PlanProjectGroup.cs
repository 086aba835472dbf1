/*
 * Wraps a single project-group row so that its group number, name and owning group number can be
 * read and written as properties. Static helpers each build a fresh PlanProjectGroupDataAccess
 * from the caller's session and forward one create, read, update, save, delete or listing call to
 * it. Equality and hashing both rest on ID, so two wrappers around rows with the same group number
 * count as the same group. A shared static serializer writes only Name and ID.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass]
    public class PlanProjectGroup : DataObjectContainer<eplanprojectgroup>, IDataIndexedById, IDataIndexedByName
    {
        #region Private Variables
        private Core.Session _session;

        /// <summary>
        /// Built once when the type is initialized and shared by every instance; it lists only Name
        /// and ID, so EcGroupID is left out of its output.
        /// </summary>
        private static ElementSerializer<PlanProjectGroup> _projectGroupsSerializer =
                                                ElementSerializerFactory.BuildSerializer<PlanProjectGroup>()
                                                    .AddProperty("Name")
                                                    .AddProperty("ID").CreateSerializer();

        #endregion

        #region Constructors

        public PlanProjectGroup()
        {
        }

        /// <summary>
        /// Takes the project-group row out of an aggregate query result and wraps it.
        /// </summary>
        public PlanProjectGroup(Core.Session session, Meldanix.Data.StaticQuery.AggregateDataObject ado)
        {
            this.dataObject = ado.GetDataObject<eplanprojectgroup>();
        }

        public PlanProjectGroup(Core.Session session, eplanprojectgroup dataObject)
        {
            this._session = session;
            this.dataObject = dataObject;
        }

        public PlanProjectGroup(eplanprojectgroup obj)
        {
            this.dataObject = obj;
        }

        public PlanProjectGroup(Core.Session session)
        {
            this._session = session;
        }
        #endregion

        #region Base Overrides
        /// <summary>
        /// Returns true only for another PlanProjectGroup, a subclass included, whose ID matches;
        /// null, any other type, or a different ID all give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            PlanProjectGroup planProjectGroup = (obj as PlanProjectGroup);

            if (planProjectGroup != null)
                if (this.ID == planProjectGroup.ID)
                    return true;

            return false;
        }

        /// <summary>
        /// The cast keeps only the low 32 bits of the 64-bit ID in the default unchecked context,
        /// so ID 4294967297 hashes to 1, the same as ID 1; Equals still tells them apart because it
        /// compares the full value.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)this.ID;
        }

        #endregion

        #region Methods

        /// <summary>
        /// This and each static helper below create a new data-access object from the given session
        /// for that call alone and return its result, so nothing carries over between calls.
        /// </summary>
        public static long CreateProjectGroup(Core.Session session, string groupName, long ecUserID)
        {
            PlanProjectGroupDataAccess planProjectGroupDataAccess = new PlanProjectGroupDataAccess(session);
            return planProjectGroupDataAccess.CreateProjectGroup(groupName, ecUserID);
        }

        public static PlanProjectGroup GetProjectGroupForUser(Core.Session session, long ecUserID, long projectGroupID)
        {
            PlanProjectGroupDataAccess planProjectGroupDataAccess = new PlanProjectGroupDataAccess(session);
            return planProjectGroupDataAccess.GetProjectGroupForUser(ecUserID, projectGroupID);
        }

        public static PlanProjectGroupList GetProjectGroupsForUser(Core.Session session, long ecUserID)
        {
            PlanProjectGroupDataAccess planProjectGroupDataAccess = new PlanProjectGroupDataAccess(session);
            return planProjectGroupDataAccess.GetProjectGroupsForUser(ecUserID);
        }

        public static void UpdateProjectGroup(Core.Session session, long projectGroupID, string groupName)
        {
            PlanProjectGroupDataAccess planProjectGroupDataAccess = new PlanProjectGroupDataAccess(session);
            planProjectGroupDataAccess.UpdateProjectGroup(projectGroupID, groupName);
        }

        public static long SaveProjectGroup(Core.Session session, long projectGroupID, string name, long ecUserID)
        {
            PlanProjectGroupDataAccess planProjectGroupDataAccess = new PlanProjectGroupDataAccess(session);
            return planProjectGroupDataAccess.SaveProjectGroup(projectGroupID, name, ecUserID);
        }

        public static bool DeleteProjectGroup(Core.Session session, long projectGroupID)
        {
            PlanProjectGroupDataAccess planProjectGroupDataAccess = new PlanProjectGroupDataAccess(session);
            return planProjectGroupDataAccess.DeleteProjectGroup(projectGroupID);
        }

        /// <summary>
        /// Returns the project list that the data-access GetProjectNamesAndIdentifiers call builds
        /// for the given group number.
        /// </summary>
        public static PlanProjectList GetProjects(Core.Session session, long projectGroupID)
        {
            PlanProjectGroupDataAccess planProjectGroupDataAccess = new PlanProjectGroupDataAccess(session);
            return planProjectGroupDataAccess.GetProjectNamesAndIdentifiers(projectGroupID);
        }

        public static PlanProjectGroupList GetProjectGroups(Core.Session session)
        {
            PlanProjectGroupDataAccess planProjectGroupDataAccess = new PlanProjectGroupDataAccess(session);
            return planProjectGroupDataAccess.GetProjectGroups();
        }
        #endregion

        #region Properties

        public static ElementSerializer<PlanProjectGroup> Serializer
        {
            get
            {
                return _projectGroupsSerializer;
            }
        }

        /// <summary>
        /// Each property maps to one column of the wrapped row (ID to epprojectgroupnum), so
        /// setting it changes that row in place.
        /// </summary>
        [ElementField]
        public Int64 ID
        {
            get
            {
                return this.dataObject.epprojectgroupnum;
            }
            set
            {
                this.dataObject.epprojectgroupnum = value;
            }
        }

        [ElementField]
        public string Name
        {
            get
            {
                return this.dataObject.epprojectgroupname;
            }
            set
            {
                this.dataObject.epprojectgroupname = value;
            }
        }

        [ElementField]
        public Int64 EcGroupID
        {
            get
            {
                return this.dataObject.ecgroupnum;
            }
            set
            {
                this.dataObject.ecgroupnum = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Typed list of groups, returned by GetProjectGroupsForUser and GetProjectGroups; it adds
    /// nothing to its base list.
    /// </summary>
    [ElementClass]
    public class PlanProjectGroupList : DataObjectList<PlanProjectGroup>
    {
    }
}
