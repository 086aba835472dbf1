using Schema = FenteLor;
using Meldanix.Data;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines a mapping between a data address of a class and a value in a transfer document.
/// </summary>
public interface IAttributeMapping : ICoreObjectIndexedById, IDataAddress, IDataObjectContainer<Schema.rmattributemapping>
{
    /// <summary>
    /// Gets or sets the data address of the mapped attribute.
    /// </summary>
    string DataAddress { get; set; }

    /// <summary>
    /// Gets the name of the data source.
    /// </summary>
    string DataSourceName { get; }

    /// <summary>
    /// Gets or sets the data type of the mapped attribute.
    /// </summary>
    AttributeType DataType { get; set; }

    /// <summary>
    /// Gets or sets the mapping identifier.
    /// </summary>
    long ID { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the instance mapping that contains this mapping.
    /// </summary>
    long InstanceMappingID { get; set; }

    /// <summary>
    /// Gets or sets whether the mapping is a key field.
    /// </summary>
    bool KeyField { get; set; }

    /// <summary>
    /// Gets or sets the XPath root used when the mapping has multiple values.
    /// </summary>
    string MultipleValuesXPathRoot { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the parent mapping.
    /// </summary>
    long ParentID { get; set; }

    /// <summary>
    /// Gets or sets the XPath of the mapping.
    /// </summary>
    string XPath { get; set; }

    /// <summary>
    /// Deletes the mapping.
    /// </summary>
    /// <param name="context">Database context</param>
    /// <returns>Whether the mapping was deleted</returns>
    bool Delete(DatabaseContext context);

    /// <summary>
    /// Initializes the mapping for a data source.
    /// </summary>
    /// <param name="dataSourceName">The name of the data source</param>
    void Initialize(string dataSourceName);

    /// <summary>
    /// Inserts the mapping.
    /// </summary>
    /// <param name="context">Database context</param>
    /// <returns>Whether the mapping was inserted</returns>
    bool Insert(DatabaseContext context);

    /// <summary>
    /// Updates the mapping.
    /// </summary>
    /// <param name="context">Database context</param>
    /// <returns>The result of the update</returns>
    long Update(DatabaseContext context);
}
