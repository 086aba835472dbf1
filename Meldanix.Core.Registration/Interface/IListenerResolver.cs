/*
 * Resolves listeners through a parameterless Initialize and a per-data-source Register call.
 */
namespace Meldanix.Core.Registration.Interface
{
    public interface IListenerResolver
    {
        void Initialize();
        void Register(string dataSourceName);
    }
}
