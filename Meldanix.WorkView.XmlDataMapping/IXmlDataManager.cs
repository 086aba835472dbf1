using System.Collections.Generic;

namespace Meldanix.WorkView.XmlDataMapping;

/// <summary>
/// Reads filter results, row counts and object values from an XML Data Mapping source. A maxResults
/// of -1 returns all rows. GetObjectData throws when the object ID does not exist. Unless
/// defaultAttributesToNull is true, attributes with no returned data keep their existing value,
/// which may be null. GetFilterObjectCount gives the row count the same filter and constraints
/// would return, without fetching the rows.
/// </summary>
public interface IXmlDataManager
{
    /// <summary>
    /// Gets the data for a specified Filter, using the specified constraints.
    /// </summary>
    /// <param name="filter">Required. The Filter to get data for.</param>
    /// <param name="constraints">A list of constraints to apply to the filter.</param>
    /// <param name="maxResults">The maximum number of results to return. Use the default of -1 to retrieve all results.</param>
    IList<Dictionary<string, object>> GetFilterData(IFilter filter, ICoreObjectList<IFilterConstraint> constraints, long maxResults = -1);

    /// <summary>
    /// Gets the count of the number of rows that would be returned by a given Filter if it were executed.
    /// </summary>
    /// <param name="filter">Required. The Filter to test.</param>
    /// <param name="constraints">A list of constraints to apply to the Filter.</param>
    long GetFilterObjectCount(IFilter filter, ICoreObjectList<IFilterConstraint> constraints);

    /// <summary>
    /// Gets the data for a specified ID of the XML Data Mapping's Primary Class. Any Attributes that do not return data will be set to null if the <paramref name="defaultAttributesToNull" /> flag is set to true
    /// otherwise they are left in their original state (either null or their previously set value).
    /// </summary>
    /// <param name="objectId">Required. The ID of the primary object to get data for. If the specified object ID does not exist, an exception is thrown. </param>
    /// <param name="defaultAttributesToNull">Flag indicating whether or not attributes that were not found should be set to null, instead of being left in their default / unmapped / existing state.</param>
    IAttributeValueList GetObjectData(long objectId, bool defaultAttributesToNull);
}
