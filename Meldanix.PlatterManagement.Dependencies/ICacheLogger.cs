/*
 * Accepts cache log output one message string at a time.
 */
namespace Meldanix.PlatterManagement.Dependencies
{
    public interface ICacheLogger
    {
        void LogMessage(string message);
    }
}
