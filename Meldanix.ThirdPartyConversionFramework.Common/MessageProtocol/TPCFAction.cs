using System;

namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    /// <summary>
    /// Third-party conversion framework action. An action has an opcode to identify what the
    /// action being sent from one process to another accomplishes, and then the parameters
    /// to <see cref="ISessionActions"/> or another interface.
    /// </summary>
    [Serializable]
    public class TPCFAction
    {
        public TPCFOpcode Opcode { get; private set; }
        /// <summary>
        /// The private setters do not block deserialization, because the fields are what get
        /// serialized.
        /// </summary>
        public TPCFParameters Parameters { get; private set; }

        public TPCFAction(TPCFParameters parameters)
        {
            // parameters must not be null. The opcode is copied so it can be read without
            // inspecting the parameters type.
            this.Opcode = parameters.Opcode;
            this.Parameters = parameters;
        }
    }
}
