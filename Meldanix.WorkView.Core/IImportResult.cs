namespace Meldanix.WorkView.Core;

/// <summary>
/// Contains the result of an import for the QuickAdd transfer.
/// </summary>
public interface IImportResult
{
    /// <summary>
    /// Allows the ability to add a connection between an already created object and an instance mapping.
    /// </summary>
    /// <param name="instanceMappingID">Instance Mapping ID</param>
    /// <param name="obj">Object to be added into mapping</param>
    void AddObjectToInstanceMapping(long instanceMappingID, ITransientObjectInstance obj);

    /// <summary>
    /// Log of the transfer
    /// </summary>
    TransferLog TransferLog { get; set; }
}
