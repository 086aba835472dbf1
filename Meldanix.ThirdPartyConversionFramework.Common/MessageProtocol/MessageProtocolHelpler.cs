/*
 * Extension method that performs one synchronous request/response round trip. It wraps the
 * parameters in an action, sends it, blocks for the reply, and either raises the reported failure
 * or returns the typed result.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Pipe.Interfaces;

namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    public static class MessageProtocolHelpler
    {
        public static TResult SendReceiveMessage<TParameters, TResult>(
            this IPacketTransport<TPCFMessage> connection,
            TParameters parameters
            )
            where TParameters : TPCFParameters
            where TResult : CommandResult
        {
            var action = new TPCFAction(parameters: parameters);
            connection.SendPacket(new TPCFMessage(action));
            var response = connection.ReceivePacket();
            if (response == null)
            {
                throw new FrameworkException("No message received when one was expected.");
            }
            // A failure reported by the other process is rethrown here, carrying the details from
            // the action result.
            if (!response.CommandResult.IsOK)
            {
                throw new ExceptionFromWorker(
                    commandResult: response.CommandResult);
            }

            // Throws InvalidCastException if the caller's TResult does not match the result type
            // the other side returned for this request.
            return (TResult)response.CommandResult.Result;
        }
    }
}
