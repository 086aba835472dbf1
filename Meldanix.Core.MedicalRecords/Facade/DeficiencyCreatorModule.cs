/*
 * Sets up deficiency creation for an assigned physician. The constructor's privilege checks must
 * pass before any method can run; after that, each method forwards the session, its arguments and
 * a literal false to one static create call. Deficiencies that name only a chart and a document
 * type (missing document and both missing dictation kinds) go through ChartDeficiency. The rest,
 * including missing form, go through DocumentDeficiency. The class holds no state of its own
 * beyond the session from MRMModuleBase.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using System;

namespace Meldanix.Core.MedicalRecords.Facade
{
    using Meldanix.Common.Core;

    using System;
    /// <summary>
    /// Facade that creates each kind of chart or document deficiency for an assigned physician.
    /// </summary>
    class DeficiencyCreatorModule : MRMModuleBase
    {
        /// <summary>
        /// The base gets only the session and no context type, so access here rests on the
        /// privilege checks in this constructor.
        /// </summary>
        internal DeficiencyCreatorModule(Session session)
            : base(session)
        {
            // Signature creation plus advanced fields grants access; without both, the find field
            // and find advanced privileges are checked instead.
            if (!HasPrivilege(MedicalRecordsPrivilegeType.CreateSignatureDeficiency) || !HasPrivilege(MedicalRecordsPrivilegeType.DeficiencyCreatorFieldsAdvanced))
            {
                // For example, a user with signature creation but without advanced fields reaches
                // this call; the find field and find advanced privileges then decide access.
                CheckPrivilege(MedicalRecordsPrivilegeType.DeficiencyCreatorFindField,
                        MedicalRecordsPrivilegeType.DeficiencyCreatorFindAdvanced);
            }
        }

    /// <summary>
    /// The bool v parameter is ignored; every create method in this class always passes false.
    /// </summary>
    internal void CreateMissingDocumentDeficiency(long chartID, long assignedPhysicianID, long documentTypeID, string message, bool v)
    {
            // A document type stands in for a document ID here, because this deficiency is placed
            // on the chart.
            ChartDeficiency.CreateMissingDocumentDeficiency(Session, chartID, assignedPhysicianID, documentTypeID, message, false);
    }

    /// <summary>
    /// Returns the ID of the new deficiency; the other create methods return nothing.
    /// </summary>
    internal long CreateMissingFormDeficiency(long chartID, long assignedPhysicianID, long formDocumentTypeID, string message, bool v)
    {
            // Takes the same chart and type arguments as a missing document, but it is created
            // through DocumentDeficiency.
            return DocumentDeficiency.CreateMissingFormDeficiency(Session, chartID, assignedPhysicianID, formDocumentTypeID, message, false);
    }

    internal void CreateMissingDictationDeficiency(long chartID, long assignedPhysicianID, long documentTypeID, DateTime procedureDate, string message, string dictationJobID, bool v)
    {
            // The procedure date and dictation job ID are passed through unchanged.
            ChartDeficiency.CreateMissingDictationDeficiency(Session, chartID, assignedPhysicianID, documentTypeID, procedureDate, message, dictationJobID, false);
    }

    /// <summary>
    /// Needs both the assigned physician and the secondary signer.
    /// </summary>
    internal void CreateMissingDictationDualDeficiency(long chartID, long assignedPhysicianID, long secondarySignerID, long documentTypeID, DateTime procedureDate, string message, string dictationJobID, bool v)
    {
            // The secondary signer follows the assigned physician in the argument order.
            ChartDeficiency.CreateMissingDictationDualDeficiency(Session, chartID, assignedPhysicianID, secondarySignerID, documentTypeID, procedureDate, message, dictationJobID, false);
    }

    /// <summary>
    /// pageNumber and noteID tie the deficiency to a place in the document.
    /// </summary>
    internal void CreateDualSignatureDeficiency(long chartID, long assignedPhysicianID, long secondarySignerID, long documentID, long pageNumber, long noteID, bool v)
    {
            // Signature deficiencies take no message; only the chart, the signers and the place in
            // the document are passed.
            DocumentDeficiency.CreateDualSignatureDeficiency(Session, chartID, assignedPhysicianID, secondarySignerID, documentID, pageNumber, noteID, false);
    }

    internal void CreateSignatureDeficiency(long chartID, long assignedPhysicianID, long documentID, long pageNumber, long noteID, bool v)
    {
            // Same as the dual form but with a single signer.
            DocumentDeficiency.CreateSignatureDeficiency(Session, chartID, assignedPhysicianID, documentID, pageNumber, noteID, false);
    }

    internal void CreateMissingInfoDeficiency(long chartID, long assignedPhysicianID, long documentID, long pageNumber, long noteID, string message, bool v)
    {
            // The message is passed along with the document, page and note that place the
            // deficiency.
            DocumentDeficiency.CreateMissingInfoDeficiency(Session, chartID, assignedPhysicianID, documentID, pageNumber, noteID, message, false);
    }

    internal void CreateEditableTranscriptionDeficiency(long chartID, long assignedPhysicianID, long documentID, long pageNumber, long noteID, string message, bool v)
    {
            // Same argument shape as the missing-info create, sent to a different
            // DocumentDeficiency method.
            DocumentDeficiency.CreateEditableTranscriptionDeficiency(Session, chartID, assignedPhysicianID, documentID, pageNumber, noteID, message, false);
    }

    internal void CreateDualEditableTranscriptionDeficiency(long chartID, long assignedPhysicianID, long secondarySignerID, long documentID, long pageNumber, long noteID, string message, bool v)
    {
            // The secondary signer goes between the assigned physician and the document ID.
            DocumentDeficiency.CreateDualEditableTranscriptionDeficiency(Session, chartID, assignedPhysicianID, secondarySignerID, documentID, pageNumber, noteID, message, false);
    }

    internal void CreateMissingDiagnosisDeficiency(long chartID, long assignedPhysicianID, long documentID, long pageNumber, long noteID, string message, bool v)
    {
            // Same argument shape as the missing-info create, sent to the diagnosis method.
            DocumentDeficiency.CreateMissingDiagnosisDeficiency(Session, chartID, assignedPhysicianID, documentID, pageNumber, noteID, message, false);
    }

    internal void CreateOtherDeficiency(long chartID, long assignedPhysicianID, long documentID, long pageNumber, long noteID, string message, bool v)
    {
            // Same argument shape as the missing-info create; the message carries the free text
            // for this kind.
            DocumentDeficiency.CreateOtherDeficiency(Session, chartID, assignedPhysicianID, documentID, pageNumber, noteID, message, false);
    }
  }
}
