/*
 * Event identifiers: Information is 100, LostConnection 101 and UnhandledException 102 by order,
 * 103 has no name, General is 104 and Misc 999.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum EventLogId
    {
        Unknown = 0,
        Information = 100,
        LostConnection,
        UnhandledException,

        General = 104,

        Misc = 999
    }
}
