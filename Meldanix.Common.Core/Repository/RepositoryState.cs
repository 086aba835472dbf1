/*
 * Names a repository's states, numbered in alphabetical order of name rather than lifecycle order,
 * so comparing two values ranks nothing.
 */
namespace Meldanix.Common.Core.Repository
{
    public enum RepositoryState
    {
        Active = 0,
        Closed = 1,
        Closing = 2,
        Disabled = 3,
        Error = 4,
        FaultedOpening = 5,
        Modeler = 6,
        Open = 7,
        Opening = 8,
        PendingClose = 9,
        PendingRefresh = 10,
        ReadOnly = 11,
        Ready = 12,
        Refreshing = 13,
        Saving = 14,
    }
}
