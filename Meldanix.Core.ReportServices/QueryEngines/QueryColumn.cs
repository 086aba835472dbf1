using System;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Services.Data;

namespace Meldanix.Core.ReportServices.QueryEngines
{
    /// <summary>
    /// Describes output from a data provider, such as a database query
    /// </summary>
    public abstract class QueryColumn
        : INameLocalized
        , IQueryColumn
    {
        #region Interface

        public const int MAX_ID_LENGTH = 255;

        /// <summary> 
        /// Return the localized name
        /// </summary> 
        public abstract string NameLocalized { get; }

        /// <summary>
        /// Get the help text on usage of this column
        /// </summary>
        public abstract string HelpText { get; }

        /// <summary>
        /// Get the available input definition
        /// </summary>
        public abstract InputDefinition GetInputDefinition();

        #endregion


        #region ctor

        protected QueryColumn(ReportDataTypeCode type, string uniqueId)
        {
            IRDColumnService columnService = ReportingDashboardsProvider.GetRequiredService<IRDColumnService>();

            // The name and type checks run before the length check, so an invalid name fails with
            // the service's error first.
            columnService.GuardVerifyName(uniqueId);
            columnService.GuardVerifyTypeCode(type);

            // IDs longer than 255 characters are rejected; exactly 255 is allowed.
            if (uniqueId.Length > MAX_ID_LENGTH)
            {
                throw new ArgumentException(string.Format("Attribute ID '{0}' is too long", uniqueId));
            }

            ColumnID = uniqueId;
            ReportDataTypeCode = type;
        }

        #endregion


        /// <summary>
        /// Returns the unique identifier describing this column
        /// </summary>
        public string ColumnID { get; private set; }

        /// <summary>
        /// Return the report datatype used to output values for this column
        /// </summary>
        public ReportDataTypeCode ReportDataTypeCode { get; private set; }

        /// <summary>
        /// Returns the serialization options of this column
        /// </summary>
        public virtual RDColumnSerializationOptions ColumnSerialization
        {
            get
            {
                return RDColumnSerializationOptions.DefaultSerialization;
            }
        }

        #region IQueryColumn

        /// <summary>
        /// Exposes the typed input definition through the interface without a second
        /// implementation.
        /// </summary>
        IInputDefinition IQueryColumn.GetInputDefinition()
        {
            return GetInputDefinition();
        }

        #endregion

        #region Generic methods

        public override bool Equals(object obj)
        {
            QueryColumn other = obj as QueryColumn;


            // Two columns are equal only when ID, data type and serialization option all match;
            // comparing with a non-column falls back to reference equality.
            if (other != null)
            {
                return ColumnID == other.ColumnID &&
                       ReportDataTypeCode == other.ReportDataTypeCode &&
                       ColumnSerialization == other.ColumnSerialization;
            }
            
            return base.Equals(obj);
        }

        /// <summary>
        /// Hashes ID and type only; serialization is left out, which stays consistent because equal
        /// columns share both. For example the ID term is (777 + idHash) * 21 before the type hash
        /// is added.
        /// </summary>
        public override int GetHashCode()
        {
            return ((37 * 21) + ColumnID.GetHashCode()) * 21
                + (ReportDataTypeCode.GetHashCode());
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", ColumnID, ReportDataTypeCode);
        }

        #endregion Generic methods
    }
}
