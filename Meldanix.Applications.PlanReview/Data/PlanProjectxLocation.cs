/*
 * Wraps one row linking a project to a location and exposes the row's project and location numbers
 * as read-write properties; a matching list type holds several such links.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanProjectxLocation : DataObjectContainer<eplanprojectxlocation>
    {
        #region Constructors

        public PlanProjectxLocation()
        {
        }

        #region Initializor from eplanprojectxlocation
        public PlanProjectxLocation(eplanprojectxlocation eplanprojectxlocation)
        {
            dataObject = eplanprojectxlocation;
        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Both properties read and write the wrapped row directly, so any change lands in that
        /// row.
        /// </summary>
        public Int64 ProjectID
        {
            get { return base.dataObject.epprojectnum; }
            set { base.dataObject.epprojectnum = value; }
        }

        public Int64 LocationID
        {
            get { return base.dataObject.eplocationnum; }
            set { base.dataObject.eplocationnum = value; }
        }

        #endregion
    }

    public class PlanProjectxLocationList : DataObjectList<PlanProjectxLocation>
    {
    }
}
