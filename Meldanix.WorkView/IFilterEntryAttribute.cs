using FenteLor;
using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Prompt definition for a user-entered search value; it wraps rmfilterentryattribute.
    /// </summary>
    [CLSCompliant(true)]
    public interface IFilterEntryAttribute : IDataObjectContainer<rmfilterentryattribute>, IFilterEntryAttributeProperties, ICoreObjectIndexedById
    {
        #region Public Properties
        /// <summary>
        /// When true, entry is checked against AttributeMaskPattern; the placeholder is shown as a
        /// hint.
        /// </summary>
        bool HasAttributeMask { get; }
        string AttributeMaskPattern { get; }
        string AttributeMaskPlaceholder { get; }
        /// <summary>
        /// Gets the operator for the entry attribute.
        /// </summary>
        wvOperator Operator { get; set; }
        /// <summary>
        /// Returns a localized resource prompt from the filter server data culture for the PromptString
        /// represented as dbPromptXXX enum.NAME
        /// 
        /// The localization may not be found under some conditions:
        ///  1. Default culture match used
        ///  2. The dbPlaceholder vehicle is not used
        ///  3. Application is running on a server connected without user localization
        /// </summary>
        string PromptStringLocalized { get; }
        /// <summary>
        /// Gets the DataType.
        /// </summary>
        /// <returns>
        /// AttributeType - the data type
        /// </returns>
        AttributeType AttributeDataType { get; }
        /// <summary>
        /// Owning filter; FilterID on the properties interface refers to the same filter.
        /// </summary>
        IFilter Filter { get; }
        long AttributeId { get; }
        
        /// <summary>
        /// Returns the last attribute in the constraints dotted address.
        /// </summary>
        IAttribute LastAttribute { get; }

        /// <summary>
        /// Get the named version of the data address (if any)
        /// </summary>
        string AttributeName { get; }
        /// <summary>
        /// Data set that supplies values for the drop-down, when there is one.
        /// </summary>
        long DataSetId { get; }
        IDataSet DataSet { get; }
        /// <summary>
        /// Required entries must be filled before the filter runs. AllowDuplicates permits the same
        /// value to be entered more than once.
        /// </summary>
        bool Required { get; set; }
        bool AllowDuplicates { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Utility method that returns the object data in XML format.
        /// </summary>
        string ToXML();
        #endregion
    }
}
