namespace Meldanix.WorkView;

/// <summary>
/// Defines a set of internal methods for the DescriptionService class.
/// </summary>
internal interface IDescriptionServicePrivate
{
    /// <summary>
    /// Internal members for creating and persisting descriptions in a named data source.
    /// </summary>
    IDescription CreateInstance(string dataSourceName, DescriptionType descriptionType, string description);
    /// <summary>
    /// generateId defaults to true; pass false only when the description already carries its ID.
    /// </summary>
    void Insert(IDescription description, bool generateId = true);
    void Update(IDescription description);
    void Delete(IDescription description);
}
