/*
 * Hands out one shared IListenerResolver, creating a RegistrationManager on first request unless
 * internal code has already set another.
 */
using Meldanix.Core.Registration.Interface;

namespace Meldanix.Core.Registration
{
    public static class ListenerResolverFactory
    {
        internal static IListenerResolver ListenerResolver { get; set; }

        public static IListenerResolver GetResolver()
        {
            if (ListenerResolver == null)
            {
                ListenerResolver = new RegistrationManager();
            }
            return ListenerResolver;
        }
    }
}
