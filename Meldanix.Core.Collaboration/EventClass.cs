/*
 * Event categories; each value equals the upper 16 bits of the EventType codes in its group.
 */
namespace Meldanix.Core.Collaboration
{
    public enum EventClass
    {
        Undefined = 0,
        Thread = 1,
        Workspace = 2,
        WorkspaceItem = 3,
        User = 4,
        Template = 5,
        Attribute = 6,
        Search = 7
    }
}
