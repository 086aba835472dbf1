/*
 * Models a registry document entry: its identity, patient, version, dates, hash and size,
 * language, and the numeric IDs of its MIME type and of its class, format, facility type, practice
 * and type codes. Codes and attributes come from the two container interfaces, identity from
 * IEntryUUIDContainer and IUniqueId, and equality with other entries from IEquatable.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IDocumentEntry : 
        ICodeContainer<IHEDocumentEntryXCode, ihedocumententryxcode>,
        IAttributeContainer<IHEDocumentEntryXAttribute, ihedocumententryxattr>,
        IEntryUUIDContainer,
        IUniqueId,
        IAvailabilityStatus,
        ILimitedMetadata,
        IEquatable<IDocumentEntry>
    {
        long CommunityID { get; }
        /// <summary>
        /// LogicalId has a setter while Version has a getter only, so a holder can re-point the
        /// logical ID but not change the version.
        /// </summary>
        string LogicalId { get; set; }
        long Version { get; }
        string PatientId { get; }
        DocumentAvailabilityType DocAvailability { get; }
        /// <summary>
        /// IsDocumentOnline and IsDocumentOffline are separate flags that sit beside
        /// DocAvailability, and the interface does not require them to be opposites.
        /// </summary>
        bool IsDocumentOnline { get; }
        bool IsDocumentOffline { get; }
        ObjectType ObjectType { get; }
        bool IsStable { get; }
        DateTime CreationDate { get; }
        DateTime StartDate { get; }
        DateTime StopDate { get; }
        string RepositoryUniqueId { get; }
        string Hash { get; }
        long Size { get; }
        long MimeTypeID { get; }
        long ClassCodeID { get; }
        long FormatCodeID { get; }
        long FacilityTypeCodeID { get; }
        long PracticeCodeID { get; }
        long TypeCodeID { get; }
        string LanguageCode { get; }
        /// <summary>
        /// These three methods each take a TransactionRoot or an IDataAccessRoot, unlike the
        /// properties, which take nothing.
        /// </summary>
        void SetModifyByteData(TransactionRoot root);
        IHashSize GenerateHashSize();
        void RetrieveDocumentAttributesAndCode(IDataAccessRoot root);
    }
}
