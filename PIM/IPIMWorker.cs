using System;

namespace PIM
{
    /// <summary>
    /// A connection to one isolated process: sends a packet and returns the process's reply.
    /// </summary>
    public interface IPIMWorker<TSend, TReceive> : IDisposable
        where TSend : TransmissionPacket
        where TReceive : TransmissionPacket
    {
        TReceive Send(TSend packet);
    }
}
