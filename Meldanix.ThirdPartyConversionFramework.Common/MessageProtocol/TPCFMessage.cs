using Meldanix.ThirdPartyConversionFramework.Common.Pipe;
using System;

namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    /// <summary>
    /// Third-party conversion framework message. Encapsulates an action or action result.
    /// </summary>
    [Serializable]
    public class TPCFMessage : WorkPacket<TPCFAction, TPCFActionResult>
    {
        /// <summary>
        /// A request is built from an action and a reply from an action result.
        /// </summary>
        public TPCFMessage(TPCFAction action) : base(action)
        {
        }

        public TPCFMessage(TPCFActionResult result) : base(result)
        {
        }
    }
}
