/*
 * Lets logging be set up from an ILoggingBuilder by forwarding to AddMeldanixLogging on the
 * builder's service collection, with or without a default profile, so both entry points register
 * the same services.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    public static class ILoggingBuilderExtensions
    {
        public static void UseMeldanixLogging(this ILoggingBuilder builder, IConfiguration appConfiguration)
        {
            builder.Services.AddMeldanixLogging(appConfiguration);
        }

        public static void UseMeldanixLogging(this ILoggingBuilder builder, IConfiguration appConfiguration, string profile)
        {
            builder.Services.AddMeldanixLogging(appConfiguration, profile);
        }
    }
}
