using System;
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
namespace Meldanix.Core.MedicalRecords.Facade {
	using Meldanix.Common.MedicalRecords;
	using Meldanix.Core.Healthcare;

	/// <summary>
	/// Provide a module to handle proxy completion deficiency functionality.
	/// </summary>
	internal class ProxyCompletionDeficiencyModule : MRMModuleBase {
		internal ProxyCompletionDeficiencyModule(Session session)
			: base(session, MedicalRecordsContextType.ProxyCompletionDeficiency) {
			// The privilege is checked once here, so the methods below rely on it without checking
			// it again.
			this.CheckClientPrivilege(ClientPrivilege.ProcessDictationMarkTranscriptionReviewed);
		}

		/// <summary>
		/// Take action to accept the dictation for a deficiency as a proxy.
		/// </summary>
		/// <param name="deficiencyID">The transcription deficiency id.</param>
		/// <param name="deficiencyMessage">The message to store in the transcription.</param>
		/// <param name="dictationJobID">The ID for the transcription.</param>
		internal void AcceptDictation(
			long deficiencyID,
			string deficiencyMessage,
			string dictationJobID) {
			ChartDeficiency deficiency
				= ChartDeficiency.GetDeficiency(this.Session, deficiencyID);

			// Set the message if not empty/null
			if(!StringUtils.IsNullOrEmpty(deficiencyMessage)) {
				deficiency.DeficiencyMessage = deficiencyMessage;
			}
			deficiency.DictationJobID = dictationJobID;
			deficiency.AcceptDictationAsProxy();
		}

		/// <summary>
		/// Take action to Mark the transcription deficiency as reviewed as a proxy.
		/// </summary>
		/// <param name="deficiencyID">The transcription deficiency id.</param>
		/// <param name="transcriptionBody">The body of the transcription.</param>
		internal void MarkTranscriptionReviewed(
			long deficiencyID,
			string transcriptionBody) {
			DocumentDeficiency deficiency
				= DocumentDeficiency.GetDeficiency(this.Session, deficiencyID);
			//We can use the user id for the current session.  The privilege has been
			//checked in the constructor of this module.
			deficiency.MarkAsReviewed(this.Session.User.ID);

			// Set the message if not empty/null
			if(StringUtils.IsNullOrEmpty(transcriptionBody) == false) {
				Transcription dictation = deficiency.Transcription;
				dictation.IsProxy = true;
				dictation.Body = transcriptionBody;
				// The transcription is saved only when a body is given, and it is flagged as proxy
				// before it is saved.
				dictation.SaveChanges(false);
			}
		}
	}
}
