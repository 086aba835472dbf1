using Schema = FenteLor;
namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines a set of internal methods for the ApplicationService class.
/// </summary>
internal interface IApplicationServicePrivate
{
    /// <summary>
    /// Persists changes held in the application's data object container.
    /// </summary>
    void Update(IDataObjectContainer<Schema.rmapplication> dataObjectContainer);
}
