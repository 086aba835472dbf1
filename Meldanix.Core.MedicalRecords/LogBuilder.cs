/*
 * Builds the signature log appended to a transcription as two side-by-side text columns: an edit
 * column on the left, fixed at 40 characters per line, and a signature column on the right. The
 * factory methods fill each column's lines. A signature column can start with a word-wrapped
 * meaning statement and end with resident co-signer lines taken from its deficiency. Build pads
 * both columns to the same line count and joins them row by row into plain text. BuildHtml appends
 * the same rows to an HTML change-log table. Padding changes the columns themselves, so both
 * outputs work from equal-length line lists.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using System.Web;

namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Core.Healthcare;

    internal class LogBuilder
    {
        /// <summary>
        /// Holds one column's text lines. The deficiency is read only when resident lines are added
        /// to a signature column, so blank and edit columns leave it null.
        /// </summary>
        internal class Column
        {
            internal List<string> Lines { get; private set; }
            private DocumentDeficiency _deficiency;

            internal Column()
            {
                _deficiency = null;
                Lines = new List<string>();
            }

            internal Column(DocumentDeficiency deficiency)
            {
                _deficiency = deficiency;
                Lines = new List<string>();
            }

            /// <summary>
            /// Appends empty strings until the count reaches length. Build and BuildHtml pass the
            /// larger of the two columns' counts, so a column only ever grows here. It is used for
            /// the right-hand column, which ends each row, so its width does not matter.
            /// </summary>
            internal void PadLines(int length)
            {
                while (Lines.Count != length)
                {
                    Lines.Add(String.Empty);
                }
            }

            /// <summary>
            /// Pads with 40-space strings rather than empty ones. In plain-text output this keeps
            /// every row's signature text starting at character 40, even below the last edit line.
            /// </summary>
            internal void PadLinesForEditColumn(int length)
            {
                while (Lines.Count != length)
                {
                    Lines.Add(formatLineForEditColumn(String.Empty));
                }
            }

            /// <summary>
            /// Builds the four-line edit column and then forces every line to exactly 40
            /// characters. For example, "Revision Number - 12" (20 characters) gets 20 trailing
            /// spaces, while a signature longer than 40 characters is cut off.
            /// </summary>
            internal static Column GetEditColumn(Session session, string signature, long revision)
            {
                
                var editColumn = new Column
                {
                    Lines =
                    {
                        "Last Edited By", signature,
                        "on " + TimeZoneHelper.GetSignedSignatureDate(session, DateTime.Now),
                        "Revision Number - " + revision.ToString()
                    }
                };

                editColumn.FormatEditColumn();

                return editColumn;
            }

            /// <summary>
            /// Has no lines at all; Build fills it entirely with 40-space padding so the signature
            /// column still lines up.
            /// </summary>
            internal static Column GetBlankEditColumn()
            {
                return new Column();
            }

            /// <summary>
            /// Same layout as GetSignColumn, with the cover note line inserted after the signature.
            /// deficiency must not be null, because AddSecondarySignerNoteLines reads it
            /// unconditionally.
            /// </summary>
            internal static Column GetCoverForPhysicianSignColumn(Session session, string signature, string coverForPhysicianNoteText, string meaningStatementText, int charactersPerLine, DocumentDeficiency deficiency)
            {
                Column signColumn = new Column(deficiency);

                signColumn.AddMeaningStatementLines(meaningStatementText, charactersPerLine);

                signColumn.Lines.Add("Elec. Signed By");
                signColumn.Lines.Add(signature);
                signColumn.Lines.Add(coverForPhysicianNoteText);
                signColumn.Lines.Add("on " + TimeZoneHelper.GetSignedSignatureDate(session, DateTime.Now));

                signColumn.AddSecondarySignerNoteLines(session);

                return signColumn;
            }

            /// <summary>
            /// Line order: the wrapped meaning statement (if any), the signed-by label, the
            /// signature, the current signed date, then the resident lines when the deficiency has
            /// a completed resident. deficiency must not be null.
            /// </summary>
            internal static Column GetSignColumn(Session session, String signature, String meaningStatementText, Int32 charactersPerLine, DocumentDeficiency deficiency)
            {
                Column signColumn = new Column(deficiency);
                
                signColumn.AddMeaningStatementLines(meaningStatementText, charactersPerLine);

                signColumn.Lines.Add("Elec. Signed By");
                signColumn.Lines.Add(signature);
                signColumn.Lines.Add("on " + TimeZoneHelper.GetSignedSignatureDate(session, DateTime.Now));

                signColumn.AddSecondarySignerNoteLines(session);

                return signColumn;
            }

            /// <summary>
            /// Empty column with no deficiency; Build pads it with empty strings.
            /// </summary>
            internal static Column GetBlankSignColumn()
            {
                return new Column();
            }

            private void FormatEditColumn()
            {
                for (int index = 0; index < Lines.Count; index++)
                {
                    Lines[index] = formatLineForEditColumn(Lines[index]);
                }
            }

            /// <summary>
            /// Truncates or right-pads the text to EDIT_COLUMN_LENGTH. Text of exactly 40
            /// characters is returned unchanged.
            /// </summary>
            private static string formatLineForEditColumn(String text)
            {
                String localText = text;

                if (text.Length > EDIT_COLUMN_LENGTH)
                {
                    localText = text.Substring(0, EDIT_COLUMN_LENGTH);
                }
                else if (text.Length < EDIT_COLUMN_LENGTH)
                {
                    localText = text.PadRight(EDIT_COLUMN_LENGTH, ' ');
                }

                return localText;
            }

            /// <summary>
            /// Adds two lines, the resident signature text and the decision date, only when
            /// ResidentCompletedID is positive; otherwise the column is left unchanged. The
            /// physician is loaded by ResidentAssignedID, and the date goes through the
            /// deficiency's own session. The physician-number setting comes from the session
            /// argument's data source.
            /// </summary>
            private void AddSecondarySignerNoteLines(Session session)
            {
                if (_deficiency.ResidentCompletedID > 0)
                {
                    Physician resident = Physician.FromID(_deficiency.Session, _deficiency.ResidentAssignedID, true);

                    String residentSignatureText;
                    if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).IncludePhysicianNumberInSignatureDeficiencyText)
                    {
                        // With the setting on, the line is the signature name followed by " #" and
                        // the physician ID.
                        residentSignatureText = String.Format("{0} #{1}", resident.SignatureName, resident.PhysicianID);
                    }
                    else
                    {
                        residentSignatureText = String.Format("{0}", resident.SignatureName);
                    }

                    String residentSignatureDateText = "on " + TimeZoneHelper.GetSignedSignatureDate(_deficiency.Session, _deficiency.ResidentDecisionDate);

                    Lines.Add(residentSignatureText);
                    Lines.Add(residentSignatureDateText);
                }
            }

            /// <summary>
            /// The signature column gets whatever width the row has left after the fixed edit
            /// column: at 80 characters per line, the statement wraps at 40. A row narrower than 40
            /// characters throws, and an empty statement adds no lines.
            /// </summary>
            private void AddMeaningStatementLines(string meaningStatementText, int charactersPerLine)
            {
                int available = charactersPerLine - EDIT_COLUMN_LENGTH;
                if (available < 0)
                {
                    throw new MedicalRecordsException("Unable to format meaning statement for transcription signature column");
                }

                if (meaningStatementText.Length > 0)
                {
                    Lines.AddRange(TranscriptionFormatter.Format(meaningStatementText, available));
                }
            }
        } // column

        /// <summary>
        /// Width of the edit column, which is also where signature text begins in each plain-text
        /// row.
        /// </summary>
        private const int EDIT_COLUMN_LENGTH = 40;

        /// <summary>
        /// Each row is the edit line followed directly by the sign line, and the block has a blank
        /// line before and after it. For example, a 4-line edit column and a 6-line sign column
        /// give 6 rows, with the last two edit lines being 40 spaces each. The builder's initial
        /// capacity counts only the line text, not the newlines.
        /// </summary>
        internal static String Build(Column edit, Column sign)
        {
            // pad the columns
            int maxLength = Math.Max(edit.Lines.Count, sign.Lines.Count);
            edit.PadLinesForEditColumn(maxLength);
            sign.PadLines(maxLength);

            // build the log
            StringBuilder log = new StringBuilder(edit.Lines.Sum(s => s.Length) + sign.Lines.Sum(s => s.Length));

            log.Append(Environment.NewLine);
            for (int index = 0; index < maxLength; index++)
            {
                log.AppendFormat("{0}{1}{2}", edit.Lines[index], sign.Lines[index], Environment.NewLine);
            }
            log.Append(Environment.NewLine);

            return log.ToString();
        }        
        
        /// <summary>
        /// Matches elements whose class attribute is exactly ChangeLogTable, not an element with
        /// that class among several.
        /// </summary>
        private static readonly string _xPathChangeLogTable = "//*[@class='ChangeLogTable']";
        private static readonly string _htmlChangeLogLine = "<tr><td>{0}</td><td>{1}</td></tr>";
        /// <summary>
        /// Spacer row appended after each signature entry.
        /// </summary>
        private static readonly string _linebreak = "<tr><td>&nbsp;</td></tr>";
        /// <summary>
        /// The ChangeLogTable element must be found in log; otherwise SelectSingleNode yields null
        /// and the insert fails. Each row becomes two cells with trailing padding trimmed and
        /// HTML-encoded, so a character such as &lt; in a name shows as text. The rows and then the
        /// spacer go after the table's current last child, and the whole parsed fragment is
        /// returned as outer HTML.
        /// </summary>
        internal static string BuildHtml(string log, Column edit, Column sign)
        {
            var changelogNode = HtmlNode.CreateNode(log);
            var linebreakNode = HtmlNode.CreateNode(_linebreak);
            
            // Repeats Build's padding so fresh columns work here too. If Build already padded
            // them, the counts are equal and nothing is added.
            var maxLength = Math.Max(edit.Lines.Count, sign.Lines.Count);
            edit.PadLinesForEditColumn(maxLength);
            sign.PadLines(maxLength);

            var changelogTable = changelogNode.SelectSingleNode(_xPathChangeLogTable);

            for (var i = 0; i < maxLength; i++)
            {
                var editLine = HttpUtility.HtmlEncode(edit.Lines[i].TrimEnd());
                var signLine = HttpUtility.HtmlEncode(sign.Lines[i].TrimEnd());
                var lineNode = HtmlNode.CreateNode(string.Format(_htmlChangeLogLine, editLine, signLine));
                changelogTable.InsertAfter(lineNode, changelogTable.LastChild);
            }

            changelogTable.InsertAfter(linebreakNode, changelogTable.LastChild);

            return changelogNode.OuterHtml;
        }
    }
}
