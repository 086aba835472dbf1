using System.Collections.Generic;

namespace Meldanix.WorkView.FilterQuery
{
  /// <summary>
  /// Checks that ODBC external attributes and view attributes are used in ways a filter query can
  /// run.
  /// </summary>
  public interface IClassFilterQueryValidator
  {
    /// <summary>
    /// Determines if the attribute at the given address is an ODBC External Attribute
    /// and, if so, if it is a related attribute.
    /// </summary>
    /// <param name="dottedAddress">The dotted-address of the attribute to validate.</param>
    void IsNotRelatedODBCExternalAttribute(string dottedAddress);

    /// <summary>
    /// Checks to see if all supplied dotted addresses are Stock.
    /// </summary>
    /// <param name="dottedAddressList">A list of fully qualified attribute names.</param>
    /// <returns>Returns true if any of the dotted addresses are Odbc external.</returns>
    bool IsODBCExternalFilterIsConfiguredWithStockAttributes(IEnumerable<string> dottedAddressList);

    /// <summary>
    /// Determines whether a non-related sort is on an ODBC attribute type.
    /// </summary>
    /// <param name="dataAddress">The name of the data address to validate.</param>
    /// <param name="viewAttributes">The filter view attributes to check for ODBC external attribute distinct sort constraints.</param>
    /// <returns><c>true</c> if the dataAddress is an ODBC attribute without a related attribute sort configured; otherwise, <c>false</c>.</returns>
    bool ValidateDistinctSort(string dataAddress, ICoreObjectList<IFilterViewAttribute> viewAttributes);

    /// <summary>
    /// Validates that the filter will be able to return results.
    /// </summary>
    /// <param name="viewAttributeList"></param>
    void ValidateIfAtleastOneViewAttributeIsInOpenAsClassForFilter(ICoreObjectList<IFilterViewAttribute> viewAttributeList);
    
    /// <summary>
    /// Validates that the filter will be able to return results.
    /// </summary>
    /// <param name="viewAttributeList"></param>
    void ValidateIfAtleastOneViewAttributePresentInAFilter(ICoreObjectList<IFilterViewAttribute> viewAttributeList);
  }
}
