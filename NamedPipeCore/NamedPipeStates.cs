/*
 * Lists the outcomes that NamedPipeLogger maps to message templates when logging.
 */
namespace NamedPipeCore
{
    public enum NamedPipeStates
    {
        STARTED = 0,
        STARTFAIL = 1,
        PUSHFAIL = 2,
        READFAIL = 3,
        DISCONNECTED = 4,
        PIPE_BROKEN = 5,
        TIMEDOUT = 6,
        UNKNOWN = 7

    }
}
