using System;

using Meldanix.Common;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Public;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Interfaces;


using Meldanix.ReportingDashboards.Enumerations;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Base class for all data provider columns that are not special column types (special column types are columns that have a 
    /// column mode other than Display or Input).  A data provider column represents the 
    /// relationship between a provider and a few additional properties to be used in conjunction with the query engine output.
    /// </summary>
    public abstract class DataProviderColumn : RDCoreDataObjectContainer<rptdataproviderxcols>
    {
        /// <summary>
        /// All argument constructor.
        /// </summary>
        /// <param name="data">The database object this instance will represent</param>
        /// <exception cref="ArgumentNullException">data is null</exception>
        internal DataProviderColumn(rptdataproviderxcols data)
            : base(data)
        {
        }

        /// <summary>
        /// Gets or sets the data provider id associated with this column
        /// </summary>
        public long DataProviderID
        {
            // Reads and writes go straight to the wrapped row; nothing is persisted until that row
            // is saved.
            get { return dataObject.rptprovidernum; }
            set { dataObject.rptprovidernum = value; }
        }

        /// <summary>
        /// Gets or sets the id of the column returned by the query engine
        /// </summary>
        public string ColumnID
        {
            get { return dataObject.rptcolumnid; }
            set { dataObject.rptcolumnid = value; }
        }

        /// <summary>
        /// Gets or sets the sequence in which this column is associated with the data provider
        /// </summary>
        public long Sequence
        {
            // Internal setter: ordering of columns within a provider is assigned by this assembly,
            // not by callers.
            get { return dataObject.sequence; }
            internal set { dataObject.sequence = value; }
        }

        /// <summary>
        /// Gets or sets the flags for the column
        /// </summary>
        internal DataProviderxColFlags Flags
        {
            // The stored long is cast to the flags enum, so bits outside the defined members are
            // kept and round-trip unchanged.
            get { return (DataProviderxColFlags)dataObject.flags; }
            set { dataObject.flags = (long)value; }
        }

        /// <summary>
        /// Converts the object to an element.
        /// </summary>
        /// <returns>The object represented as an element.</returns>
        public IElement ToElement()
        {
            // Serializes the underlying row, including fields not exposed by this wrapper such as
            // columnalias and columnmode.
            return dataObject.ToElement();
        }

        /// <summary>
        /// Overridden ToString() method.
        /// </summary>
        /// <returns>A string representation of this instance.</returns>
        public override string ToString()
        {
            // ColumnID can be null on a freshly created row, in which case ToString returns null.
            return ColumnID;
        }
    }
}
