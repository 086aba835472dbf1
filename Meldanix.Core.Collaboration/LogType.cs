/*
 * Log target kinds, implicitly numbered 0 (Workspace) through 4 (Attributes).
 */
namespace Meldanix.Core.Collaboration
{
    public enum LogType
    {
        Workspace,
        WorkviewObject,
        Document,
        Post,
        Attributes
    }
}
