using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Interface representing a WorkView attribute.
    /// </summary>
    public interface IWVAttribute
    {
        /// <summary>
        /// Gets the class associated with this attribute.
        /// </summary>
        WVClass Class { get; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        Guid Guid { get; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        /// <value>The type of the data.</value>
        AttributeType DataType { get; set; }

        /// <summary>
        /// Gets or sets the length of the data.
        /// </summary>
        /// <value>The length of the data.</value>
        long DataLength { get; set; }

        /// <summary>
        /// Gets or sets the related class ID.
        /// </summary>
        /// <value>The related class ID.</value>
        ItemID RelatedClassID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [dependent on related class].
        /// </summary>
        /// <value><c>true</c> if [dependent on related class]; otherwise, <c>false</c>.</value>
        bool DependentOnRelatedClass { get; set; }

        /// <summary>
        /// Gets or sets the name of the external column.
        /// </summary>
        /// <value>The name of the external column.</value>
        string ExternalColumnName { get; set; }

        /// <summary>
        /// Gets or sets the dataset ID.
        /// </summary>
        /// <value>The dataset ID.</value>
        ItemID DatasetID { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        /// <value>The default value.</value>
        string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not to track changes
        /// </summary>
        bool TrackChanges { get; set; }

        /// <summary>
        /// Gets or sets the type of the index.
        /// </summary>
        /// <value>The type of the index.</value>
        AttributeIndexType IndexType { get; set; }

        /// <summary>
        /// Gets or sets the mask ID.
        /// </summary>
        /// <value>The mask ID.</value>
        ItemID MaskID { get; set; }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>The flags.</value>
        AttributeMaskFlags MaskFlags { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is calculated].
        /// </summary>
        /// <value><c>true</c> if [is calculated]; otherwise, <c>false</c>.</value>
        bool IsCalculated { get; set; }

        /// <summary>
        /// Gets or sets the source spec.
        /// </summary>
        /// <value>The source spec.</value>
        string SourceSpec { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether or not the attribute has live updates enabled.
        /// </summary>
        bool EnableLiveUpdates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not to specify the floating-point precision.
        /// </summary>
        bool SpecifyPrecision { get; set; }

        /// <summary>
        /// Gets the minimum allowed value for the floating-point precision.
        /// </summary>
        long MinimumFloatPrecision { get; }

        /// <summary>
        /// Gets the maximum allowed value for the floating-point precision.
        /// </summary>
        long MaximumFloatPrecision { get; }

        /// <summary>
        /// Gets whether or not this attribute is required by the system (required for view updates, class APIs, etc.)
        /// </summary>
        bool IsSystemRequired { get; }
    }
}
