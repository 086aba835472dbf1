using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// The values for ID, Name and EcGroupID come from _projectGroup, which is this object, so they
    /// read and write the inherited row, as a row loaded by a select list does.
    /// </summary>
    [ElementClass]
    public class PlanProjectGroupPlusCounter : PlanProjectGroup
    {
        #region Private Variables

        private PlanProjectGroup _projectGroup;

        /// <summary>
        /// Adds Counter to the Name and ID pair used by the base serializer.
        /// </summary>
        private static ElementSerializer<PlanProjectGroupPlusCounter> _serializer =
                                        ElementSerializerFactory.BuildSerializer<PlanProjectGroupPlusCounter>().AddProperty("Name")
                                                                               .AddProperty("ID").AddProperty("Counter").CreateSerializer();
        #endregion

        #region Constructors

        public PlanProjectGroupPlusCounter()
        {
            _projectGroup = this;
        }

        /// <summary>
        /// Sets the inherited row and uses this object's base group as _projectGroup, so ID, Name
        /// and EcGroupID read and write the given row.
        /// </summary>
        public PlanProjectGroupPlusCounter(eplanprojectgroup planProjectGroup)
        {
            this.dataObject = planProjectGroup;
            _projectGroup = this;
        }

        #endregion

        #region Properties

        [ElementField]
        public Int64 ID
        {
            get
            {
                return _projectGroup.ID;
            }
            set
            {
                _projectGroup.ID = value;
            }
        }

        [ElementField]
        public string Name
        {
            get
            {
                return _projectGroup.Name;
            }
            set
            {
                _projectGroup.Name = value;
            }
        }

        [ElementField]
        public Int64 EcGroupID
        {
            get
            {
                return _projectGroup.EcGroupID;
            }
            set
            {
                _projectGroup.EcGroupID = value;
            }
        }

        [ElementField]
        public Int64 Counter { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the user's groups with counters, despite the method's name.
        /// </summary>
        public static PlanProjectGroupPlusCounterList GetProjects(Core.Session session, Int64 userID)
        {
            PlanProjectGroupPlusCounterDataAccess planProjectGroupDataAccess = new PlanProjectGroupPlusCounterDataAccess(session);
            return planProjectGroupDataAccess.GetProjectGroupsForUser(userID);
        }

        #endregion

        #region Base Properties
        public static ElementSerializer<PlanProjectGroupPlusCounter> Serializer
        {
            get
            {
                return _serializer;
            }
        }
        #endregion
    }

    [ElementClass]
    public class PlanProjectGroupPlusCounterList : DataObjectList<PlanProjectGroupPlusCounter>
    {
    }
}
