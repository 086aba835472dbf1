/*
 * Handles the session user's chart mail: listing, checking for new messages, sending, replying and
 * deleting, plus a few checks on whether the user is assigned to a chart or deficiency. Every call
 * goes through the session passed to the base constructor with the InternalMail context. Reply and
 * delete both compare the message's recipient with the session user before acting, while sending
 * and listing do no such check. The assignment checks each confirm the privilege for their own
 * context first, then run the lookup.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Workflow;
using Meldanix.Core;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.Facade
{
	/// <summary>
	/// Internal chart mail for the current user.
	/// </summary>
	internal class InternalMailModule : MRMModuleBase
	{
		internal InternalMailModule(Session session)
			: base(session, MedicalRecordsContextType.InternalMail)
		{
		}

		/// <summary>
		/// Unlike reply and delete, there is no recipient check here. The decision rests entirely
		/// on the message's own CanReply.
		/// </summary>
		internal bool CanReplyToMessage(long messageID)
		{
			return ChartMessage.GetMessage(Session, messageID).CanReply();
		}

		/// <summary>
		/// The flags are passed through unchanged, so the caller chooses which kinds of unread
		/// messages are returned.
		/// </summary>
		internal ChartMessageList CheckForNewMessages(params ChartMessageFlags[] messageTypes)
		{
			return ChartMessage.GetUnreadMessagesToCurrentUser(Session, messageTypes);
		}

		internal void DeleteChartMessage(long messageID)
		{
			// Only the recipient may delete. A missing message compares as null, which is never
			// equal to the user id, so it throws too.
			if (ChartMessage.GetMessage(Session, messageID)?.ToUserID != Session.User.ID)
			{
				throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
			}
			ChartMessage.Delete(Session, messageID);
		}

		internal ChartMessageList GetMessages()
		{
			return ChartMessage.GetRoutedAndInternalMessagesForCurrentUser(Session);
		}

		/// <summary>
		/// The chart is read under normal security and only the document read is overridden. The
		/// tab depends on the chart's UI preference, the document type and the user, within the
		/// patient chart context.
		/// </summary>
		internal UITab GetPermissionAndTab(long chartID, long docID)
		{
			Chart chart = Chart.FromId(Session, chartID);
			Document document;
			// The document is loaded with query security suspended, only long enough to read its
			// type for tab lookup.
			using (Session.Security.OverrideDocumentQuerySecurityChecks())
			{
				document = Document.FromID(Session, docID);
			}
			return UITabXDocumentType.GetTab(Session, MedicalRecordsContextType.PatientsChart, chart.UIPreference, document.DocumentTypeID, Session.User.ID);
		}

		internal UserInfoList GetRecipients()
		{
			return MedicalUserInfo.GetInternalMailUsers(Session);
		}

		/// <summary>
		/// The context privilege is checked before the assignment lookup runs. The next three
		/// methods do the same, each for its own context.
		/// </summary>
		internal bool IsUserAssignedToAnalysisChart(long chartID)
		{
			CheckPrivilegeForContext(MedicalRecordsContextType.Analysis);
			return Chart.IsUserAssignedToAnalysisChart(Session, chartID);
		}

		internal bool IsUserAssignedToCodingChart(long chartID, long queueID)
		{
			CheckPrivilegeForContext(MedicalRecordsContextType.Coding);
			return Chart.IsUserAssignedToCodingChart(Session, chartID, queueID);
		}

		internal bool IsUserAssignedToReanalysisChart(long chartID)
		{
			CheckPrivilegeForContext(MedicalRecordsContextType.DeficiencyReanalysis);
			return Chart.IsUserAssignedToReanalysisChart(Session, chartID);
		}

		internal bool IsUserAssignedToReanalysisDeficiency(long dfcyID)
		{
			CheckPrivilegeForContext(MedicalRecordsContextType.DeficiencyReanalysis);
			// The result is true exactly when the deficiency is visible in this session's
			// reanalysis deficiency view.
			return Deficiency.GetDeficiencyInReanalysisDeficiencyView(Session, dfcyID) != null;
		}

		internal void ReplyToMessage(long messageID, string message)
		{
			ChartMessage chartMessage = ChartMessage.GetMessage(Session, messageID);
			// With the null-conditional compare, a missing message fails the recipient check.
			// Reply is therefore only reached on a message that exists.
			if (chartMessage?.ToUserID != Session.User.ID)
			{
				throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
			}
			chartMessage.Reply(message);
		}

		/// <summary>
		/// A docID of 0 or less sends the message without a document link.
		/// </summary>
		internal void Send(long chartID, string text, long recipientID, long docID, long pageID)
		{
			InternalChartMessage internalChartMessage = new InternalChartMessage(Session)
			{
				ChartID = chartID,
				Text = text,
				ToUserID = recipientID
			};
			// When docID is 0 or less, pageID is ignored entirely.
			if (docID > 0)
			{
				internalChartMessage.DocumentID = docID;
				// The page is stored one-based. A zero-based pageID of 0 is saved as page 1.
				internalChartMessage.PageNumber = pageID + 1;
			}
			internalChartMessage.Send();
		}

		internal DisplayColumnList GetMessageInboxColumnsForMail()
		{
			return DisplayColumns.GetMessageInboxColumns(Session);
		}
	}
}
