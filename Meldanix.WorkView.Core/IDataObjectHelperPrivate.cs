namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines a set of internal methods used to help deal with DataObject.
/// </summary>
internal interface IDataObjectHelperPrivate : IDataObjectHelper
{
    /// <summary>
    /// Gets the accessor to the internal service access methods.
    /// </summary>
    IServiceAccessPrivate ServiceAccessPrivate { get; }
}
