/*
 * Exception text templates; the query meter one fills {0} with the user and {1} with the session
 * ID.
 */
namespace Meldanix.Core
{
    public static class ExceptionMessages
    {
        public const string QUERY_METER_EXCEPTION_MESSAGE = "User '{0}' with session ID '{1}' has exceeded the query meter length.";
    }
}
