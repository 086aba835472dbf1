using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The class represents a rmfilterviewattribute object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IFilterViewAttributeProperties : ICoreObjectIndexedById, ISequencable
    {
        /// <summary>
        /// ID is redeclared with a setter so that new rows can be keyed.
        /// </summary>
        long ID { get; set; }
        /// <summary>
        /// The Dotted Address used to represent the column/value of the query results.
        /// </summary>
        string DataAddress { get; }
        /// <summary>
        /// Non-Localized string used for the column.
        /// </summary>
        string HeadingName { get; set; }
        /// <summary>
        /// Puts the columns in the proper sequence order.
        /// </summary> 
        long SequenceID { get; set; }
        /// <summary>
        /// The ID of the Filter that this view attribute is associated with.
        /// </summary>
        long FilterID { get; set; }
        /// <summary>
        /// The relative width (1/100ths of an inch) of the column this filter represents.
        /// </summary>
        long Width { get; set; }
        /// <summary>
        /// Column options, such as those copied into display columns.
        /// </summary>
        FilterViewAttributeFlags Flags { get; set; }

        /// <summary>
        /// Returns a copy, so changes to it do not reach this object.
        /// </summary>
        FenteLor.rmfilterviewattribute GetDataObjectCopy();
    }
}
