using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// A received transaction: its records, the document, the registry objects, the endpoint and
    /// its status.
    /// </summary>
    public interface ISourceTransaction
    {
        IEnumerable<ITransactionRecord> TransactionRecords { get; }
        IIHEDocument Document { get; }
        IRegistryObjectList RegistryObjectList { get; }
        long EndpointID { get; }
        SourceTransactionStatusType Status { get; }
    }
}
