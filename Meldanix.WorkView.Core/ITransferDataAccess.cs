namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines all the methods necessary to handle creation and modification of attribute mappings 
/// as well as their persistence to the database and handling related table updates as necessary.
/// </summary>
internal interface ITransferDataAccess
{
    /// <summary>
    /// Gets a list of attribute mappings for an instance mapping.  The referenced mapping type
    /// will be the type returned, that is, it will always be the basic type (can verify by the data type).
    /// </summary>
    /// <param name="dataSourceName">The name of the data source</param>
    /// <param name="instanceMappingID">The instance mapping ID that contains the attribute mappings</param>
    /// <returns>A list of attribute mappings for an instance mapping</returns>
    ICoreObjectList<IAttributeMapping> GetAttributeMappingsByInstanceMapping(string dataSourceName, long instanceMappingID);

    /// <summary>
    /// Gets a list of attribute mappings that exist under another attribute mapping.
    /// </summary>
    /// <param name="dataSourceName">The name of the data source</param>
    /// <param name="parentAttributeMappingID">The parent attribute mapping that contains additional mappings</param>
    /// <returns>A list of attribute mappings that exist under another attribute mapping</returns>
    ICoreObjectList<IAttributeMapping> GetAttributesMappingsByParent(string dataSourceName, long parentAttributeMappingID);

    /// <summary>
    /// Gets a list of instance mappings that exist under another instance mapping.
    /// </summary>
    /// <param name="dataSourceName">The name of the data source</param>
    /// <param name="parentInstanceMappingID">The parent instance mapping ID that contains the child instance mappings</param>
    /// <returns>A list of instance mappings that exist under another instance mapping</returns>
    ICoreObjectList<IInstanceMapping> GetInstanceMappingsByParent(string dataSourceName, long parentInstanceMappingID);

    /// <summary>
    /// Gets a list of instance mappings defined by a template
    /// </summary>
    /// <param name="dataSourceName">The name of the data source</param>
    /// <param name="templateID">Template ID that contains the instance mappings</param>
    /// <returns>The instance mappings defined in a template</returns>
    ICoreObjectList<IInstanceMapping> GetInstanceMappingsByTemplate(string dataSourceName, long templateID);
}
