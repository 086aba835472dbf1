namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// Carries a heartbeat to the server that records it and brings back the answer.
    /// </summary>
    public interface IHeartbeatChannel
    {
        ServerHeartBeatArgs SendAndReceiveFeedback(long curheartbeatid, ServerRole role);
    }
}
