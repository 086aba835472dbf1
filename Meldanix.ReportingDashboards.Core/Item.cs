using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Core.Configuration;
using Meldanix.Data;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using System;

namespace Meldanix.ReportingDashboards.Core
{
    /// <summary>
    /// Abstract class that represents either a Dashboard or a report.
    /// </summary>
    /// <remarks>
    /// Created in order to have a place to hold common functionality between the two classes.
    /// </remarks>
    public abstract class Item : ConfigObject<dashboardinfo>, IItem
    {
        #region Protected Members

        /// <summary>
        /// Data source name. Once initially set to instance of this class, datasourcename
        /// is immutable.
        /// </summary>
        protected readonly string _dataSourceName;

        #endregion

        #region Constructor

        /// <summary>
        /// Block parameterless constructor to come down the chain.
        /// </summary>
        /// <remarks>
        /// Only use the parameterless constructor to conform to Meldanix.Data.DataObject.Initialize. DO NOT USE.
        /// </remarks>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Item() { }

        /// <summary>
        /// Creates a new object with the passed in dashboard item information.
        /// </summary>
        /// <param name="info">Item information.</param>
        internal Item(string dataSourceName, dashboardinfo info)
            : base(info)
        {
            // The data source name is stored without a null check.
            _dataSourceName = dataSourceName;
        }
        #endregion

        #region IItem Members
        /// <summary>
        /// Normal mode of item.
        /// </summary>
        public bool IsNormal => dataObject.dashboardmode == (long)Modes.Normal;

        /// <summary>
        /// Public mode of item.
        /// </summary>
        public bool IsPublic => dataObject.dashboardmode == (long)Modes.Public;

        /// <summary>
        /// Admin mode of item.
        /// </summary>
        public bool IsAdmin => !IsNormal && !IsPublic;

        public long LayoutXmlBlobID
        {
            get { return dataObject.obblobnum; }
            set { dataObject.obblobnum = value; }
        }

        /// <summary>
        /// Returns the live record, not a copy; changes through it change this item.
        /// </summary>
        public dashboardinfo DataObject => dataObject;
        #endregion

        #region public members
        public override String Name
        {
            get { return dataObject.dashboardname; }
            set { dataObject.dashboardname = value; }
        }

        public override String Description
        {
            get { return dataObject.description; }
            set { dataObject.description = value; }
        }
        public override long OwnerID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }
        /// <summary>
        /// CreateDate, LockScope, Clone and Initialize throw on every call, for both dashboards and
        /// reports.
        /// </summary>
        public override DateTime CreateDate => throw new NotImplementedException();

        public override long ID
        {
            get { return dataObject.dashboardnum; }
            internal set { dataObject.dashboardnum = value; }
        }

        public override ICoreAbsLockable LockScope => throw new NotImplementedException();
        #endregion


        public override ConfigObject<dashboardinfo> Clone()
        {
            throw new NotImplementedException();
        }

        public override void Initialize(IDashboardModule dashboardModule, Element fromElem)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Serializes the record directly, so it works even though Initialize cannot read an
        /// element back.
        /// </summary>
        public override Element ToElement()
        {
            return DataObjectUtils.ToElement(dataObject);
        }
    }

    public class Dashboard : Item
    {
        /// <summary>
        /// Block parameterless constructor to come down the chain.
        /// </summary>
        /// <remarks>
        /// Only use the parameterless constructor to conform to Meldanix.Data.DataObject.Initialize. DO NOT USE.
        /// </remarks>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Dashboard() { }

        internal Dashboard(string dataSourceName, dashboardinfo info)
            : base(dataSourceName, info)
        { }

        /// <summary>
        /// Dashboard and Report differ only in the lock type they report.
        /// </summary>
        public override ConfigLockType LockType
        {
            get { return ConfigLockType.Dashboard; }
        }
    }

    public class Report : Item
    {
        /// <summary>
        /// Block parameterless constructor to come down the chain.
        /// </summary>
        /// <remarks>
        /// Only use the parameterless constructor to conform to Meldanix.Data.DataObject.Initialize. DO NOT USE.
        /// </remarks>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Report() { }

        internal Report(string dataSourceName, dashboardinfo info)
            : base(dataSourceName, info)
        { }

        public override ConfigLockType LockType
        {
            get { return ConfigLockType.Report; }
        }
    }
}
