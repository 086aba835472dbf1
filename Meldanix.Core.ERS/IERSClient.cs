/*
 * Contract for a client that posts message batches, sends pings, and closes.
 */
using Meldanix.Core.ERS.Messaging;
using System.Collections.Generic;

namespace Meldanix.Core.ERS
{
    public interface IERSClient
    {
        void Post(IList<IERSMessage> m);

        void Ping(IERSMessage m);

        void Close();
    }
}
