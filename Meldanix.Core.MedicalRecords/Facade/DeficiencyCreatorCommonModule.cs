/*
 * Gives the deficiency creator its lookup lists: transcription document types, deficiency type
 * info for a document, deficiency and note types by context, and document and form types for
 * missing-item deficiencies. Every method delegates to a single domain call. Access control
 * happens only in the constructor.
 */
using System;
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
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Facade
{
  using Meldanix.Common.Core;
  using System.Collections.Generic;
  using Types;

  class DeficiencyCreatorCommonModule : MRMModuleBase
  {
    internal DeficiencyCreatorCommonModule(Session session)
        : base(session)
    {
            // The base constructor gets no context type here. A user with both the editable
            // transcription privilege and indexing and scan queue access skips the remaining
            // checks. Otherwise, a user with both the signature deficiency and advanced creator
            // fields privileges skips them. Only users who fail both tests reach CheckPrivilege
            // for the find field and find advanced privileges.
            if (!HasPrivilege(MedicalRecordsPrivilegeType.CreateEditableTranscriptionDeficiency) || !this.HasIndexingAndScanQueueAccess)
            {
                if (!HasPrivilege(MedicalRecordsPrivilegeType.CreateSignatureDeficiency) || !HasPrivilege(MedicalRecordsPrivilegeType.DeficiencyCreatorFieldsAdvanced))
                {
                    CheckPrivilege(MedicalRecordsPrivilegeType.DeficiencyCreatorFindField,
                        MedicalRecordsPrivilegeType.DeficiencyCreatorFindAdvanced);
                }
            }

    }

    internal TranscriptionTypeList GetTranscriptionDocumentTypes()
    {
        return TranscriptionType.GetTranscriptionDocumentTypes(this.Session.DataSourceName);
    }

    internal DeficiencyTypeInfo GetDeficiencyTypeInfo(long documentID)
    {
        return DocumentDeficiency.GetDeficiencyTypeInfo(documentID, base.Session);
    }

    internal ElementList GetDeficiencyTypes(DeficiencyContextType deficiencyContextType)
    {
        return Deficiency.GetDeficiencyTypesForDeficiencyCreator(this.Session, deficiencyContextType);
    }

    internal List<NoteType> GetDeficiencyNoteTypes(DeficiencyContextType deficiencyContextType)
    {
        return Deficiency.GetDeficiencyNoteTypes(this.Session, deficiencyContextType);
    }

    internal DocumentTypeList GetDocumentTypesForMissingDocumentDeficiency()
    {
        return MedicalRecordsDocumentType.GetNonFormDocumentTypes(this.Session);
    }

    internal FormList GetFormTypesForMissingFormDeficiency()
    {
      return Form.GetMissingFormDeficiencyForms(this.Session.DataSourceName);
    }
  }
}
