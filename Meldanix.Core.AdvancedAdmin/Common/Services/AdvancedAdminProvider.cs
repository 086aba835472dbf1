/*
 * Registers a service provider under the fixed name "AdvancedAdmin", exposed both statically and
 * through the Name override.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Services
{
    public class AdvancedAdminProvider : Meldanix.Services.ServiceProviderBase
    {
        private const string _name = "AdvancedAdmin";

        public static string ProviderName => _name;

        public AdvancedAdminProvider() { }

        public override string Name { get { return _name; } }
    }
}
