using FenteLor;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The class represents a rmfilterviewattribute object model.
    /// 
    /// All of the columns you select for a filter can be found in this
    /// object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IFilterViewAttribute : IDataObjectContainer<FenteLor.rmfilterviewattribute>, IFilterViewAttributeProperties, ICoreObjectIndexedById, Internal.ISequencable
    {
        /// <summary>
        /// DataAddress is redeclared with a setter; the properties interface exposes only a getter.
        /// </summary>
        string DataAddress { get; set; }
        /// <summary>
        /// Type of the last attribute in the address.
        /// </summary>
        AttributeType AttributeType { get; }

        /// <summary>
        /// The attribute value from the attribute master data for connected session for display purposes
        /// </summary>
        string HeadingNameLocalized { get; }

        /// <summary>
        /// Resolves the attribute behind DataAddress.
        /// </summary>
        IAttribute GetAttribute();

        /// <summary>
        /// The relative width (1/100ths of an inch) of the column this filter represents.
        /// </summary>
        long Width { get; set; }

        /// <summary>
        /// If for float types should we use the precision settings (min and max)?
        /// </summary>
        bool SpecifyFloatPrecision { get; }

        /// <summary>
        /// Maximum float precision when set for number, currency, and float attribute types.
        /// </summary>
        long MaximumFloatPrecision { get; }

        /// <summary>
        /// Minimum float precision when set for number, currency, and float attribute types.
        /// </summary>
        long MinimumFloatPrecision { get; }

        /// <summary>
        /// Returns the length of the attribute or 0 for variable length such as
        /// description.
        /// </summary>
        long MaxLength { get; }

        /// <summary>
        /// Get the named version of the data address (if any)
        /// </summary>
        string NamedDataAddress { get; }

        /// <summary>
        /// The Filter that owns this Filter View Attribute
        /// </summary>
        IFilter Filter { get; }

        /// <summary>
        /// Is used to determine if the attribute is a dynamic attribute.
        /// </summary>
        bool IsDynamicAttribute { get; }

        /// <summary>
        /// Whether the column is an input variable of the filter; the related-object data marks such
        /// a column's value as input.
        /// </summary>
        bool IsInputVariable { get; }
        /// <summary>
        /// Class that holds the attribute.
        /// </summary>
        IClass Class { get; }

        /// <summary>
        /// Used to determine what the filterViewAttribute type is for any
        /// aggregate operations- default is none.
        /// </summary>
        AttributeType SummaryAggregateType { get; set; }
    }
}
