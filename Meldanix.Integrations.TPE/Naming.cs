/*
 * Holds the shared XML namespace and the WCF message contract for the response to a transmitted
 * message.
 */
using System;

using System.ServiceModel;
using Meldanix.Types;

namespace Meldanix.Integrations.TPE
{
    internal class Naming
    {
        /// <summary>
        /// The wrapper and all three body members below use this namespace, so the whole response
        /// serializes under it.
        /// </summary>
        internal const string NameSpace = "http://integrations.tpe.example/";
    }

    #region Declarations

    [MessageContract(WrapperName = "TransmitMessageResponse", WrapperNamespace = Naming.NameSpace)]
    public class TransmitMessageResponse
    {
        [MessageBodyMember(Namespace = Naming.NameSpace)]
        public TransmitMessageStatus Status { get; set; }
        [MessageBodyMember(Namespace = Naming.NameSpace)]
        public String StatusInfo { get; set; }
        [MessageBodyMember(Namespace = Naming.NameSpace)]
        public String CustomAlias { get; set; }
    }

    #endregion
}
