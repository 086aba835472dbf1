/*
 * Creates an IFormFieldLogDataAccess for the given data source name.
 */
namespace Meldanix.Core.UnityForms.Data
{
    public interface IFormFieldLogDataAccessFactory
    {
        IFormFieldLogDataAccess Create(string dataSourceName);
    }
}
