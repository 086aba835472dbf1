/*
 * Declares the WCF service contract the TPE integration exposes: a liveness ping, stream, size and
 * delete operations keyed by alias, and message transmission returning a response object.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using Meldanix.Core.PlatterManagement;
using System.IO;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Security.Principal;
using Meldanix.Core;
using Meldanix.Core.ExternalListener;
using static Meldanix.Core.Document;
using Meldanix.Core.ERS;
using Meldanix.Core.Security;
using Meldanix.Data.Exceptions;
using System.Security.Cryptography;
using Meldanix.Logging.Legacy;
using Meldanix.Integrations.TPE.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.TPE
{
    [ServiceContract(Name = "IThirdPartyECMServices", Namespace = "http://dranerel.integrations.tpe/")]
    public interface IThirdPartyECMServices
    {
        [OperationContract]
        bool Ping();

        [OperationContract]
        Stream GetStream(string alias);

        [OperationContract]
        long GetSize(string alias);

        [OperationContract]
        void Delete(string alias);

        /// <summary>
        /// Only this operation uses XmlSerializer in document style, so Message and
        /// TransmitMessageResponse are serialized by it rather than the data contract serializer.
        /// </summary>
        [OperationContract]
        [XmlSerializerFormat(Style = OperationFormatStyle.Document)]
        TransmitMessageResponse TransmitMessage(Message message);
    }
}
