/*
 * Two user command kinds: System is 0 and DefaultSystemTask is 1.
 */
namespace Meldanix.Common.Core.Enumerations
{
    public enum UserCommandType
    {
        System,
        DefaultSystemTask,
    }
}
