/*
 * Prepares an integration registrar for the named data source.
 */
namespace Meldanix.Core.Registration
{
    public interface IIntegrationRegistrar 
    {
        void InitializeRegistrar(string dataSourceName);
    }
}
