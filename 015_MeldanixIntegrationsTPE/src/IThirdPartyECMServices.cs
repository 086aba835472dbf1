using System.ServiceModel;
using System.ServiceModel.Description;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Core;
using System.IO;
using Meldanix.Core.Core.Providers;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Security.Principal;
using Meldanix.Core.ERS.Metadata;
using Meldanix.Core.WebServices;
using Meldanix.Core;
using Meldanix.Core.PlatterManagement.ERS;
using Meldanix.Core.ExternalListener;
using Meldanix.Core.PlatterManagement.Logs;
using Meldanix.Core.Document;
using Meldanix.Core.ERS;
using Meldanix.Core.Security;
using Meldanix.Core.WebServices.Security;
using Meldanix.Data.Exceptions;
using System.Security.Cryptography;
using Meldanix.Logging.Legacy;
using Meldanix.Core.PlatterManagement.PageManipulation.Upgrade;
using Meldanix.Core.Server;
using Meldanix.Core.WebServices.Security.MultiHop;
using Meldanix.Core.Server.ERS;
using Meldanix.Integrations.TPE.Data;
using DocumentType = Meldanix.Core.Document.DocumentType;
using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.TPE
{
    /// <summary>
    /// The name and namespace form the wire contract, so changing them breaks existing clients.
    /// </summary>
    [ServiceContract(Name = "IThirdPartyECMServices", Namespace = "http://dranerel.integrations.tpe/")]
    public interface IThirdPartyECMServices
    {
        /// <summary>
        /// Lets a caller check the service answers before sending real work.
        /// </summary>
        [OperationContract]
        bool Ping();

        /// <summary>
        /// Stream, size and delete all address content by the alias recorded for transferred pages.
        /// </summary>
        [OperationContract]
        Stream GetStream(string alias);

        [OperationContract]
        long GetSize(string alias);

        [OperationContract]
        void Delete(string alias);

        /// <summary>
        /// Uses the XML serializer in document style rather than the data contract serializer, so
        /// the message shape on the wire follows XML serialization rules.
        /// </summary>
        [OperationContract]
        [XmlSerializerFormat(Style = OperationFormatStyle.Document)]
        TransmitMessageResponse TransmitMessage(Message message);
    }
}
