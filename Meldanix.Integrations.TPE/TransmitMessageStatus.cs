/*
 * Result codes of a message transmission, published as a data contract.
 */
using System.Runtime.Serialization;

namespace Meldanix.Integrations.TPE
{
    [DataContract(Namespace = "http://dranerel.integrations.tpe/")]
    public enum TransmitMessageStatus
    {
        /// <summary>
        /// Without EnumMember, this and UncommittedDeliveryCancellation are outside the serialized
        /// contract.
        /// </summary>
        NotAttempted = 0,
        [EnumMember]
        Fail = 1,
        [EnumMember]
        Retransmit = 2,
        [EnumMember]
        Success = 3,
        UncommittedDeliveryCancellation = 4,
    }
}
