using FenteLor;
using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The class represents a rmfilterentryattribute object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the Application Control Panel (WVCC).
    /// 
    /// Contact your Data Designer for any additional support.
    /// </summary>
    [CLSCompliant(true)]
    public interface IFilterEntryAttributeProperties : ICoreObjectIndexedById
    {
        /// <summary>
        /// ID is redeclared with a setter so that new rows can be keyed.
        /// </summary>
        long ID { get; set; }
        /// <summary>
        /// The dotted address of the attribute.
        /// </summary>
        string DataAddress { get; set; }
        /// <summary>
        /// The value that is not localized that is shown to users in some objects
        /// connected with the filter.
        /// 
        /// If the prompt is revised, the easisest way to revise it is to use the Application 
        /// Control Panel and make changes in English except for the filter, we need the
        /// changes in English because we need the old string in English if changes are required
        /// after initial release.
        /// </summary>
        string PromptString { get; set; }
        /// <summary>
        /// The value that is shown to the user by default for the particular
        /// attribute.  For example, when a user selects the filter that has
        /// a last name filter and/or first name the default values would be
        /// displayed.
        /// </summary>
        string DefaultValue { get; set; }
        /// <summary>
        /// Order of this prompt among the filter's entry attributes.
        /// </summary>
        long SequenceID { get; set; }
        /// <summary>
        /// The type of interface control to use for the drop down.
        /// </summary>
        ConstraintDropDownType DropDownType { get; set; }
        /// <summary>
        /// The ID of the Filter this object is connected to.
        /// </summary>
        long FilterID { get; set; }

        /// <summary>
        /// Returns a copy, so changes to it do not reach this object.
        /// </summary>
        FenteLor.rmfilterentryattribute GetDataObjectCopy();
    }
}
