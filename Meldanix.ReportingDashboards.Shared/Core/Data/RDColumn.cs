using System;
using System.ComponentModel;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Services.Data;

namespace Meldanix.ReportingDashboards.Shared.Core.Data
{
    /// <summary>
    /// Concrete implementation of the IRDColumn interface.
    /// It represents a column in the RDDataRow.
    /// Inherits from PropertyDescriptor in order to leverage the power of TypeDescriptor in our Data Row for support down stream.
    /// </summary>
    public sealed class RDColumn : PropertyDescriptor, IRDColumn
    {
        private string _displayName;
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly IRDColumnService _rdColumnService;
        private readonly IReportDataTypeCodeService _reportDataTypeService;

        /// <summary>
        /// Main constructor for RDColumn.
        /// </summary>
        /// <param name="columnName">The name of the column</param>
        /// <param name="displayName">The display name of the column.  Use currently not supported.</param>
        /// <param name="reportDataTypeCode">The underlying data type</param>
        /// <param name="coreAbsStrings">The string service</param>
        /// <param name="rdColumnService">The column service used internally</param>
        /// <param name="reportDataTypeService">A required <see cref="IReportDataTypeCodeService"/> to use a concrete type to represent report data type</param>
        /// <param name="columnSerialization">The serialization options for the column</param>
        public RDColumn(string columnName,
            string displayName,
            ReportDataTypeCode reportDataTypeCode,
            ICoreAbsStrings coreAbsStrings,
            IRDColumnService rdColumnService,
            IReportDataTypeCodeService reportDataTypeService,
            RDColumnSerializationOptions columnSerialization = RDColumnSerializationOptions.SerializeDateTimeAsEpochTicks)
            //The attributes are passed as null so that each RDColumn has a standalone TypeDescriptor.
            //Columns with identical but separate properties must not share a type descriptor, otherwise
            //mixing and matching between IRDColumnDataRows gives errors as they have different names.
            //More background on this below:
            //https://stackoverflow.com/questions/12075378/why-do-i-get-a-typeloadexception-when-trying-to-type-cast-after-running-this-conv/12076110#12076110
            : base(columnName ?? displayName, null)
        {
            // Services are checked before the name and type code so the checks below can rely on
            // the column service.
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
            Guard.VerifyArgumentNotNull(rdColumnService, nameof(rdColumnService));
            Guard.VerifyArgumentNotNull(reportDataTypeService, nameof(reportDataTypeService));

            _coreAbsStrings = coreAbsStrings;
            _rdColumnService = rdColumnService;
            _reportDataTypeService = reportDataTypeService;

            // The name is checked, not the displayName fallback given to the base, so a null
            // column name still reaches this check.
            _rdColumnService.GuardVerifyName(columnName);

            _displayName = displayName;

            // The stored type code is whatever the service returns after checking, which then
            // drives PropertyType.
            ReportDataTypeCode = _rdColumnService.GuardVerifyTypeCode(reportDataTypeCode);
            ColumnSerialization = columnSerialization;
        }

        /// <summary>
        /// The data type of the RDColumn.
        /// </summary>
        public ReportDataTypeCode ReportDataTypeCode { get; private set; }

        /// <summary>
        /// The serialization options for the column, used when serializing a data row for columns such as DateTime
        /// </summary>
        public RDColumnSerializationOptions ColumnSerialization { get; private set; }

        /// <summary>
        /// Checks to provided object instance is equivalent to this one.
        /// Columns are dependent on the display name and type alone
        /// </summary>
        /// <param name="obj">An object, expecting IRDColumn</param>
        /// <returns>If true, the provided object is an equivalent column</returns>
        public override bool Equals(object obj)
        {
            // Reference equality is the fast path; otherwise only display name and type code are
            // compared, not Name.
            if (this == obj)
                return true;

            var objCol = obj as IRDColumn;
            // Two columns with different names but the same display name and type are equal here.
            return (objCol != null) && (this.DisplayName == objCol.DisplayName) && this.ReportDataTypeCode == objCol.ReportDataTypeCode;
        }

        /// <summary>
        /// Allows this object to be placed in a HashSet and a Dictionary internally.
        /// </summary>
        /// <returns>The Hash for this object</returns>
        public override int GetHashCode()
        {
            // Uses the same fields as Equals, so equal columns hash alike; a null display name
            // hashes as an empty string.
            unchecked // Overflow is fine, just wrap
            {
                int hash = 37;
                // Example: display name hash h and type hash t give (37*21 + h)*21 + t, wrapping
                // on overflow.
                hash = hash * 21 + (DisplayName ?? "").GetHashCode();
                hash = hash * 21 + (ReportDataTypeCode).GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Used for diagnostics
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The display name is shown only when it differs from the name.
            if (this.DisplayName == Name)
                return String.Format("{0} ({1})", Name, ReportDataTypeCode);
            else
                return String.Format("{0} \"{1}\" ({2})", Name, DisplayName, ReportDataTypeCode);
        }

        /// <summary>
        /// Only for use by RDColumnCollection.UseDisplayNameForPropertyDescriptors.
        /// </summary>
        /// <returns></returns>
        public RDColumn CloneWithOnlyDisplayName()
        {
            // Name is replaced by the display name so property descriptors expose display names.
            return new RDColumn(
                DisplayName,
                DisplayName,
                ReportDataTypeCode,
                _coreAbsStrings,
                _rdColumnService,
                _reportDataTypeService,
                ColumnSerialization);
        }

        /// <summary>
        /// Internal use only
        /// </summary>
        /// <returns></returns>
        public RDColumn CloneNormally()
        {
            return new RDColumn(
                Name,
                DisplayName,
                ReportDataTypeCode,
                _coreAbsStrings,
                _rdColumnService,
                _reportDataTypeService,
                ColumnSerialization);
        }

        /// <summary>
        /// The display name of the <see cref="RDColumn"/>, defaults to the column name if not provided
        /// </summary>
        public override string DisplayName
        {
            // A null display name falls back to Name, so DisplayName is never null when Name is
            // set.
            get { return _displayName ?? Name; }
        }

        /// <summary>
        /// The type of component this column belongs to.
        /// Should only be part of one component.
        /// </summary>
        public override Type ComponentType
        {
            get { return typeof(RDDataRow); }
        }

        /// <summary>
        /// The column cannot be readonly.  It is set locally, at the DataRow level
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The underlying data type of the column.
        /// It is set in the constructor depending upon the IReportDataType column passed in.
        /// </summary>
        public override Type PropertyType
        {
            // Looked up each time from the type code through the service.
            get { return _reportDataTypeService.GetType(ReportDataTypeCode); }
        }

        /// <summary>
        /// Typically this is used for reading XML, this method is back by RDDataRow.
        /// To protect against confusion of a column mapping to different rows we specify the component the equality test.
        /// </summary>
        /// <param name="component">The RDColumn that is being requested</param>
        /// <returns>The value of the column, falling back on the default value if not set and Default value is set, row is new or column is not table member</returns>
        public override object GetValue(object component)
        {
            // The component must be an RDDataRow; any other type throws InvalidCastException.
            return ((RDDataRow)(component))[this];
        }

        /// <summary>
        /// Since we support a value falling back to a default and we support resetting data to that default we shoud always return true.
        /// </summary>
        /// <param name="component">The RDColumn that is being requested</param>
        /// <returns>always true</returns>
        public override bool CanResetValue(object component)
        {
            return true;
        }

        /// <summary>
        /// Sets the default value of the component (RDColumn)
        /// </summary>
        /// <param name="component">The RDColumn that is being requested</param>
        public override void ResetValue(object component)
        {
            ((RDDataRow)(component))[this] = null;

            // Setting null on the row stands for reset to default, and listeners are told of the
            // change.
            OnValueChanged(component, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the value of the given RDColumn to the provided value
        /// </summary>
        /// <param name="component">The RDColumn that is to be set</param>
        /// <param name="value">The value that the RDColumn is to be set to</param>
        public override void SetValue(object component, object value)
        {
            ((RDDataRow)(component))[this] = value;

            // The change event is raised after the row is updated, so handlers read the new value.
            OnValueChanged(component, EventArgs.Empty);
        }

        /// <summary>
        /// Used only for property merging and Reset functionality.
        /// </summary>
        /// <param name="component"> The RDColumn that is to be used</param>
        /// <returns> If true, data value has been set</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // True only for values set on the row, so defaults are not treated as serialized.
            return ((RDDataRow)(component)).IsColumnSet(this);
        }
    }
}
