/*
 * Passes a physician's accept, sign and reject actions on deficiencies and transcriptions to the
 * domain objects, under the MedicalRecordsDeficiency context. The constructor calls
 * CheckClientPrivilege for MedicalRecordsCompletion, so that check runs once for each module
 * instance. AcceptDeficiency resolves the physician from the session user. The autoplay variants
 * and RejectDeficiency use the physician or transcription the caller passes in.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using System;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Facade
{
  class CompletionDeficiencyModule : MRMModuleBase
  {
    internal CompletionDeficiencyModule(Session session)
        : base(session, MedicalRecordsContextType.MedicalRecordsDeficiency)
    {
      CheckClientPrivilege(ClientPrivilege.MedicalRecordsCompletion);
    }

    /// <summary>
    /// The accepting physician is always looked up from the session user's ID. Unlike
    /// AcceptDeficiencyInAutoplay, the caller cannot supply a different physician here.
    /// </summary>
    internal void AcceptDeficiency(IDeficiency deficiency, bool isCovering)
    {
        Physician physician = Physician.FromID(this.Session, this.Session.User.ID);
        deficiency.Accept(physician, isCovering);
    }

    internal void AcceptDeficiencyInAutoplay(Physician physician, IDeficiency deficiency, bool isCovering)
    {
      deficiency.Accept(physician, isCovering);
    }


    internal void AcceptTranscriptionInAutoplay(Transcription transcription, bool isCovering)
    {
      transcription.Sign(isCovering);
    }

    internal void AcceptTranscription(long deficiencyID, string meaningStatementText, string transcriptionBody, bool isCovering)
    {
        DocumentDeficiency docDef = DocumentDeficiency.GetDeficiency(this.Session, deficiencyID);
        Transcription trans = Transcription.FromDeficiency(this.Session, docDef);
        trans.MeaningStatement = meaningStatementText;

        // A non-empty body replaces the stored body and goes through SaveAndSign, so the edit is
        // saved together with the signature. A null or empty body signs the transcription as it
        // stands. Either way, the meaning statement set above is part of what gets signed.
        if (!StringUtils.IsNullOrEmpty(transcriptionBody))
        {
            trans.Body = transcriptionBody;
            trans.SaveAndSign(isCovering);
        }
        else
        {
            trans.Sign(isCovering);
        }
    }

    internal void RejectDeficiency(Physician physician, IDeficiency deficiency, String reason, bool isCovering)
    {
      deficiency.Reject(physician, reason, isCovering);
    }
  }
}
