using System.Collections.Generic;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Represents a dotted address.
    /// </summary>
    /// <example>"ClassName[1].dotted." OR "1.2.3.4" OR "1.2.NamedClassDottedAddressName" OR NamedClassDottedAddressName.3.4.5" OR "NamedClassDottedAddressName.NamedClassDottedAddressName2"</example>
    public interface IDottedAddress
    {
        /// <summary>
        /// Indicates if the DottedAddress is a related address.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is related; otherwise, <c>false</c>.
        /// </value>
        bool IsRelated { get; }
        
        /// <summary>
        /// Indicates if the DottedAddress is valid.
        /// </summary>
        bool IsValid { get; }
        
        /// <summary>
        /// Retrieves the length of the DottedAddress.
        /// </summary>
        long Length { get; }
        
        /// <summary>
        /// Retrieves the text value for this dotted address.
        /// </summary>
        string NamedDottedAddress { get; }

        /// <summary>
        /// Retrieves the numeric value for this dotted address.
        /// </summary>
        string NumericDottedAddress { get; }
        
        /// <summary>
        /// Retrieves the DottedAddressType.
        /// </summary>
        DottedAddressType Type { get; }
        
        /// <summary>
        /// Retrieves the IClass object of this dotted address if it is IsRelated. 
        /// Note: This must be related because you must be in the context of an object.
        /// </summary>
        IClass Class { get; }

        /// <summary>
        /// Retrieves all the attributes in the dotted address.
        /// </summary>
        IReadOnlyList<IAttribute> GetAllDottedAddressAttributes();

        /// <summary>
        /// Retrieves an enumerator over the attributes in the dotted address.
        /// </summary>
        IEnumerator<IAttribute> GetEnumerator();

        /// <summary>
        /// Retrieves the first attribute in the dotted address attribute list.
        /// </summary>
        IAttribute GetFirstAttribute();
        
        /// <summary>
        /// Retrieves the last attribute in the dotted address attribute list.
        /// </summary>
        /// <param name="preferNumericAddress">If true, the numeric address will be used over a named dotted address if they differ. If the dotted address is already either all named or numeric, then this flag is moot.</param>
        IAttribute GetLastAttribute(bool preferNumericAddress = false);
        
        /// <summary>
        /// Retrieves the class of the last attribute within this dotted address, regardless of the attribute type (whether it is a RelatedClass or RelatedObject attribute).
        /// </summary>
        IClass GetLastAttributeClass();

        /// <summary>
        /// Trims the end off the dotted address based on the given params.
        /// </summary>
        IDottedAddress TrimEnd(TrimEndProps props);
    }
}
