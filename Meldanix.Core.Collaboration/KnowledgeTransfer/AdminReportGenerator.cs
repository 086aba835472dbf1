/*
 * Builds comma-separated text for document-centred and user-centred administrative reports: title
 * lines, a reading-group header stamped with the data source's clock, and matching pairs of column
 * headers and data rows. Each header and row pair reads the same boolean option keys from an
 * Element in the same order, so a column appears in both only when its option is true; keeping the
 * keys and the order in step is what keeps data under the right heading. Every emitted cell is
 * followed by a comma, so non-empty lines end with a trailing comma. Header cells are localized
 * labels written unquoted, while row cells are wrapped in double quotes, with free text first
 * passed through EscapeCSVString.
 */
using System;
using System.Text;

using Meldanix.Types;
using Meldanix.Localization;
using Meldanix.Core;
using Meldanix.Core.Collaboration;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer {
	/// <summary>
	/// Generates report header rows and report data rows for the Courses and People administrative reports.
	/// </summary>
  public static class AdminReportGenerator {
		/// <summary>
		/// Starts with the localized document-administration title. A non-empty title is appended
		/// after " - " and ends the line, while an empty title just ends it. title must be non-null
		/// because its Length is read.
		/// </summary>
		public static string GetDocAdminReportHeader(Session session, string title) {
			StringBuilder reportHeader = new StringBuilder();

			reportHeader.Append(Strings.GetString("STR_RC_DKT_DOCADMIN_TITLE"));
			if (title.Length > 0)
				reportHeader.AppendLine(" - " + title);
			else
				reportHeader.AppendLine();

			return reportHeader.ToString();
		}

		/// <summary>
		/// Same layout as GetDocAdminReportHeader, only with the user-administration title string.
		/// </summary>
		public static string GetUserAdminReportHeader(Session session, string title) {
			StringBuilder reportHeader = new StringBuilder();

			reportHeader.Append(Strings.GetString("STR_RC_DKT_USERADMIN_TITLE"));
			if (title.Length > 0)
				reportHeader.AppendLine(" - " + title);
			else
				reportHeader.AppendLine();

			return reportHeader.ToString();
		}

		/// <summary>
		/// Two lines result: the group's localized name followed by its ID in parentheses, then the
		/// localized date label followed by the short date and the long time.
		/// </summary>
		public static string GetReadingGroupHeader(Session session, ReadingGroup readingGroup) {
			StringBuilder reportHeader = new StringBuilder();

			reportHeader.Append(Strings.GetString("STR_RC_READINGGROUP") + ": " );
			reportHeader.Append(readingGroup.NameLocalized);
			reportHeader.AppendFormat(" ({0})", readingGroup.ID);
			reportHeader.AppendLine();

			reportHeader.Append(Strings.GetString("STR_RC_DATE") + ": ");
			// The timestamp is the time reported for the session's data source rather than the
			// local DateTime.Now.
			DateTime currentDateTime = DataSource.GetDataSourceTime(session.DataSourceName);
			reportHeader.Append(currentDateTime.ToShortDateString());
			reportHeader.Append(" ");
			reportHeader.AppendLine(currentDateTime.ToLongTimeString());
			return reportHeader.ToString();
		}
        /// <summary>
        /// Doubles every embedded double quote, so ab"c becomes ab""c and can sit inside the
        /// surrounding quotes that the row builders add, then passes the result through
        /// StringUtils.SanitizeCsvString. value must be non-null because Replace is called on it.
        /// </summary>
        private static string EscapeCSVString(string value)
        {
            return Meldanix.StringUtils.SanitizeCsvString(value.Replace("\"", "\"\""), '\'', true);
        }
        /// <summary>
        /// Emits one localized label plus a comma for each enabled option. A null option value
        /// converts to false under Convert.ToBoolean, so that column is left out; a string that is
        /// not a boolean throws FormatException.
        /// </summary>
        public static string GetDocAdminDocumentHeader(Meldanix.Types.Element optionsElement) {
			StringBuilder headerStrBuilder = new StringBuilder();

            if (Convert.ToBoolean(optionsElement["DocName"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DOCUMENTNAME"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["Revision"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_REVISIONNUMBER"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DocStatus"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_STATUS"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DateAdded"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DATEADDED"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DateApproved"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DATEAPPROVED"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["AddedBy"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_ADDEDBY"));
				headerStrBuilder.Append(",");
			}
			return headerStrBuilder.ToString();
		}

		/// <summary>
		/// Produces the data cells that match GetDocAdminDocumentHeader. Only the document name and
		/// the submitting user's display name go through EscapeCSVString; the other cells hold
		/// numbers, translated status text or dates.
		/// </summary>
		public static string GetDocAdminDocumentRow(Document dktDocument, Meldanix.Core.User submitUser, Meldanix.Types.Element optionsElement) {
			StringBuilder rowData = new StringBuilder();
            if (Convert.ToBoolean(optionsElement["DocName"])) {
				rowData.AppendFormat("\"{0}\"", EscapeCSVString(dktDocument.NameLocalized));
				rowData.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["Revision"])) {
				// The revision is printed one higher than DocumentRevision, so a stored value of 0
				// appears as "1".
				rowData.AppendFormat("\"{0}\"", dktDocument.DocumentRevision + 1);
				rowData.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DocStatus"])) {
				rowData.AppendFormat("\"{0}\"",  ServiceUtilities.GetTranslatedDocumentStatus(dktDocument.DecisionStatus));
				rowData.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DateAdded"])) {
				// DateActivated prints as an empty cell when BelviZaEmptyTime treats it as unset.
				rowData.AppendFormat("\"{0}\"", (Meldanix.BelviZaEmptyTime.IsBelviZaNull(dktDocument.DateActivated)) ? string.Empty : dktDocument.DateActivated.ToShortDateString());
				rowData.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DateApproved"])) {
				// An approval date is shown only when DecisionStatus is Approved; any other status
				// leaves the cell empty, whatever DecisionDate holds.
				rowData.AppendFormat("\"{0}\"", (dktDocument.DecisionStatus == Document.DecisionStatusType.Approved) ? dktDocument.DecisionDate.ToShortDateString() : string.Empty);
				rowData.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["AddedBy"])) {
				rowData.AppendFormat("\"{0}\"", EscapeCSVString(submitUser.DisplayName));
				rowData.Append(",");
			}
			return rowData.ToString();
		}

		/// <summary>
		/// Column labels for the per-user rows of the document report, in the same key order that
		/// GetDocAdminUserRow checks.
		/// </summary>
		public static string GetDocAdminUserHeader(Meldanix.Types.Element optionsElement) {
			StringBuilder headerStrBuilder = new StringBuilder();
            if (Convert.ToBoolean(optionsElement["UserName"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_USERNAMETBL"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["RealName"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_REALNAME"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["ViewedStatus"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_STATUS"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DateDecided"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DATE_DECIDED"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DateAvailable"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DATE_AVAILABLE"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["RejectionReason"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_REJECTIONREASON"));
				headerStrBuilder.Append(",");
			}
			return headerStrBuilder.ToString();
		}

		public static string GetDocAdminUserRow(Document dktDocument, Meldanix.Core.User user, Meldanix.Types.Element optionsElement) {
			StringBuilder rowData = new StringBuilder();
			long userID = user.ID;
			// If this document has no association with the user, nothing is emitted and the result
			// is an empty string rather than a row of empty cells.
			DocumentUserAssociation docUserAssociation = dktDocument.getDocXUser(userID) as DocumentUserAssociation;
			if (docUserAssociation != null) {
				string viewingStatus = Strings.GetString("STR_RC_NOTVIEWED");
				DateTime dateView = Meldanix.BelviZaEmptyTime.Value;
				string rejectionReason = string.Empty;

				// Status precedence: overdue wins over everything, even a rejection, then
				// rejected, then acknowledged, then partially viewed, and otherwise not viewed.
				// Only the rejected and acknowledged branches replace the initial
				// BelviZaEmptyTime.Value in dateView with DateViewed.
				if (dktDocument.IsOverdueForUser(userID))
					viewingStatus = Strings.GetString("STR_RC_DELINQUENT");
				else if (docUserAssociation.Rejected) {
					viewingStatus = Strings.GetString("STR_RC_REJECTED");
					dateView = docUserAssociation.DateViewed;
					// The rejection reason is looked up only for rejected associations; every
					// other status writes an empty RejectionReason cell.
					rejectionReason = dktDocument.RejectionReasonforUser(userID);
				}
				else if (docUserAssociation.Viewed) {
					viewingStatus = Strings.GetString("STR_RC_ACKNOWLEDGED");
					dateView = docUserAssociation.DateViewed;
				}
				else if (docUserAssociation.PartiallyViewed) {
					viewingStatus = Strings.GetString("STR_RC_PARTIALLY_VIEWED");
				}

                if (Convert.ToBoolean(optionsElement["UserName"])) {
					rowData.AppendFormat("\"{0}\"", EscapeCSVString(user.Name));
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["RealName"])) {
					rowData.AppendFormat("\"{0}\"", EscapeCSVString(user.RealName));
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["ViewedStatus"])) {
					rowData.AppendFormat("\"{0}\"", viewingStatus);
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["DateDecided"])) {
					rowData.AppendFormat("\"{0}\"", (Meldanix.BelviZaEmptyTime.IsBelviZaNull(dateView)) ? string.Empty : dateView.ToShortDateString());
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["DateAvailable"])) {
					rowData.AppendFormat("\"{0}\"", (Meldanix.BelviZaEmptyTime.IsBelviZaNull(dktDocument.AvailableDate)) ? string.Empty : dktDocument.AvailableDate.ToShortDateString());
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["RejectionReason"])) {
					rowData.AppendFormat("\"{0}\"", EscapeCSVString(rejectionReason));
					rowData.Append(",");
				}
			}
			return rowData.ToString();
		}

		/// <summary>
		/// Columns that describe the user in the user-administration report; GetUserAdminUserRow
		/// checks the same two keys in the same order.
		/// </summary>
		public static string GetUserAdminUserHeader(Meldanix.Types.Element optionsElement) {
			StringBuilder headerStrBuilder = new StringBuilder();
            if (Convert.ToBoolean(optionsElement["UserName"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_USERNAMETBL"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["RealName"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_REALNAME"));
				headerStrBuilder.Append(",");
			}
			return headerStrBuilder.ToString();
		}

		public static string GetUserAdminUserRow(Meldanix.Core.User user, Meldanix.Types.Element optionsElement) {
			StringBuilder rowData = new StringBuilder();
            if (Convert.ToBoolean(optionsElement["UserName"])) {
				rowData.AppendFormat("\"{0}\"", EscapeCSVString(user.Name));
				rowData.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["RealName"])) {
				rowData.AppendFormat("\"{0}\"", EscapeCSVString(user.RealName));
				rowData.Append(",");
			}
			return rowData.ToString();
		}

		/// <summary>
		/// Column labels for each document row of the user-administration report. The status column
		/// is keyed "Status" here, not "DocStatus" as in the document-administration report, so the
		/// option Element has to use this key.
		/// </summary>
		public static string GetUserAdminDocumentHeader(Meldanix.Types.Element optionsElement) {
			StringBuilder headerStrBuilder = new StringBuilder();
            if (Convert.ToBoolean(optionsElement["DocName"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DOCUMENTNAME"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["Revision"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_REVISIONNUMBER"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["Status"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_STATUS"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DateAvailable"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DATE_AVAILABLE"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["DateDecided"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DATE_DECIDED"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["Deadline"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_DEADLINE_DATE"));
				headerStrBuilder.Append(",");
			}
			if (Convert.ToBoolean(optionsElement["RejectionReason"])) {
				headerStrBuilder.Append(Strings.GetString("STR_RC_REJECTIONREASON"));
				headerStrBuilder.Append(",");
			}
			return headerStrBuilder.ToString();
		}
		
		/// <summary>
		/// Builds one user's row for a document, matching GetUserAdminDocumentHeader. As in
		/// GetDocAdminUserRow, a missing association yields an empty string, and the same status
		/// precedence applies.
		/// </summary>
		public static string GetUserAdminDocumentRow(Document dktDocument, long userID, Meldanix.Types.Element optionsElement) {
			StringBuilder rowData = new StringBuilder();
			DocumentUserAssociation docUserAssociation = dktDocument.getDocXUser(userID) as DocumentUserAssociation;
			if (docUserAssociation != null) {
				string viewingStatus = Strings.GetString("STR_RC_NOTVIEWED");
				DateTime dateView = Meldanix.BelviZaEmptyTime.Value;
				string rejectionReason = string.Empty;

				// The deadline is shifted for users added after the document's start, which gives
				// them the same span from their own add date. The start is AvailableDate unless
				// its date part is unset, in which case DateActivated is used. Example: start on
				// day 0, deadline on day 30, user added on day 5; the delta is 5 days and the row
				// shows day 35. Users added on or before the start keep the unshifted deadline.
				DateTime deadlineDate = dktDocument.DeadlineDate;
				if (!Meldanix.BelviZaEmptyTime.IsBelviZaNull(deadlineDate)) {
					DateTime dateAvailable = (Meldanix.BelviZaEmptyTime.IsBelviZaNull(dktDocument.AvailableDate.Date)) ? dktDocument.DateActivated : dktDocument.AvailableDate;
					if (dateAvailable < docUserAssociation.DateAdded) {
						TimeSpan delta = docUserAssociation.DateAdded - dateAvailable;
						deadlineDate = deadlineDate.Add(delta);
					}
				}

				if (dktDocument.IsOverdueForUser(userID))
					viewingStatus = Strings.GetString("STR_RC_DELINQUENT");
				else if (docUserAssociation.Rejected) {
					viewingStatus = Strings.GetString("STR_RC_REJECTED");
					dateView = docUserAssociation.DateViewed;
					rejectionReason = dktDocument.RejectionReasonforUser(userID);
				}
				else if (docUserAssociation.Viewed) {
					viewingStatus = Strings.GetString("STR_RC_ACKNOWLEDGED");
					dateView = docUserAssociation.DateViewed;
				}
				else if (docUserAssociation.PartiallyViewed) {
					viewingStatus = Strings.GetString("STR_RC_PARTIALLY_VIEWED");
				}

                if (Convert.ToBoolean(optionsElement["DocName"])) {
					rowData.AppendFormat("\"{0}\"", EscapeCSVString(dktDocument.NameLocalized));
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["Revision"])) {
					rowData.AppendFormat("\"{0}\"", dktDocument.DocumentRevision + 1);
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["Status"])) {
					rowData.AppendFormat("\"{0}\"", viewingStatus);
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["DateAvailable"])) {
					rowData.AppendFormat("\"{0}\"", (Meldanix.BelviZaEmptyTime.IsBelviZaNull(dktDocument.AvailableDate)) ? string.Empty : dktDocument.AvailableDate.ToShortDateString());
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["DateDecided"])) {
					rowData.AppendFormat("\"{0}\"", (Meldanix.BelviZaEmptyTime.IsBelviZaNull(dateView)) ? string.Empty : dateView.ToShortDateString());
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["Deadline"])) {
					// The Deadline cell shows the per-user shifted date, or stays empty when the
					// document's deadline is unset.
					rowData.AppendFormat("\"{0}\"", (Meldanix.BelviZaEmptyTime.IsBelviZaNull(deadlineDate)) ? string.Empty : deadlineDate.ToShortDateString());
					rowData.Append(",");
				}
				if (Convert.ToBoolean(optionsElement["RejectionReason"])) {
					rowData.AppendFormat("\"{0}\"", EscapeCSVString(rejectionReason));
					rowData.Append(",");
				}
			}
			return rowData.ToString();
		}
	}
}
