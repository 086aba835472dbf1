/*
 * Static health-check entry points that forward to the shared SmsClient.Instance, offered as both
 * blocking and awaitable calls.
 */
using System;
using System.Threading.Tasks;

namespace Meldanix.SMS.SDK.Resources
{
    public static class HealthCheckResource
    {   
        public static bool HealthCheck()
        {
            return (SmsClient.Instance.HealthCheck());
        }

        public static async Task<bool> HealthCheckAsync()
        {
            return await SmsClient.Instance.HealthCheckAsync();
        }
    }
}
