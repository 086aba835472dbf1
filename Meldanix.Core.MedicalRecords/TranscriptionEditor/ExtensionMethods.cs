/*
 * Extension helpers for the transcription editor: Json.NET deserialization, document checks and
 * actions that need the session (the HL7 message setup, burned status, moving notes), checks of
 * keyword label patterns against configured keyword IDs and header lines, and reading or writing
 * text lines on streams. The validators throw MedicalRecordsInvalidOptionException for a bad
 * header format and MedicalRecordsBadConfigurationException for bad configuration, each with a
 * localized message.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Words;
using Meldanix.Keywords;
using Meldanix.Localization;
using Newtonsoft.Json;
using DeficiencyType = Meldanix.Common.MedicalRecords.DeficiencyType;

namespace Meldanix.Core.MedicalRecords.TranscriptionEditor
{
    internal static class ExtensionMethods
    {
        internal static T DeserializeJsonStringToObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// The session must be a concrete Session or the cast throws. A document type with no HL7
        /// message info is treated as bad configuration.
        /// </summary>
        internal static HL7Transcription GetHL7Transcription(this Document document, ISession session)
        {
            var hl7Transcription = HL7Transcription.GetMessageInfo((Session)session, document.DocumentTypeID);
            if (hl7Transcription == null)
            {
                throw new MedicalRecordsBadConfigurationException(Strings.GetString("STR_RC_ERROROCCURRED"));
            }
            return hl7Transcription;
        }

        /// <summary>
        /// True only when the latest revision has a rendition whose file type ID equals 2 and the
        /// document has at least one transcription deficiency. The deficiency query runs even when
        /// the rendition check already failed.
        /// </summary>
        internal static bool IsBurned(this Document document, ISession session)
        {
            bool isRtfAndPdfAnnotated = document.LatestRevision.Renditions.Cast<Rendition>()
                                                                          .Any(r => r.FileType.ID.Equals(2L));

            var completedDocumentDeficiencyDataAccess = new Data.CompletedDocumentDeficiencyDataAccess((Session)session);
            bool isDeficient = completedDocumentDeficiencyDataAccess.GetDeficienciesOnDocument(document.ID, DeficiencyType.Transcription).Count > 0;

            return isRtfAndPdfAnnotated && isDeficient;
        }

        /// <summary>
        /// Notes are first moved to the latest revision ID under a Store privilege override, then
        /// saved under a Note Add override. Each override ends when its using block closes.
        /// </summary>
        internal static void MoveNotesToLatestRevision(this Document document, ISession session)
        {
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Store))
            {
                var latestRevisionId = document.LatestRevision.ID;
                foreach (var note in document.Notes)
                {
                    note.DocumentRevisionID = latestRevisionId;
                }
            }

            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Add))
            {
                document.StoreNotes();
            }
        }

        /// <summary>
        /// Returns one value per entry in KeywordIds, in that order, using the first document
        /// keyword of that type. A missing or blank keyword gives an empty string. For example, IDs
        /// [5, 7], with keyword type 5 holding "Smith" and no type 7, give ["Smith", ""].
        /// </summary>
        internal static object[] GetKeywordValues(this KeywordLabelPattern keywordLabelPattern, List<IKeyword> documentKeywords)
        {
            var keywordValues = new List<object>();
            foreach (var keywordID in keywordLabelPattern.KeywordIds)
            {
                var keyword = documentKeywords.FirstOrDefault(k => k.KeywordType.ID == keywordID);
                keywordValues.Add(keyword == null || keyword.IsBlank ? string.Empty : keyword.RawValue);
            }

            return keywordValues.ToArray();
        }

        /// <summary>
        /// A null set passes. Any label not ending in ':' fails.
        /// </summary>
        internal static void ValidateKeywordLabelsEndWithQualifier(this IEnumerable<KeywordLabelPattern> keywordLabelPatterns)
        {
            if (keywordLabelPatterns == null)
            {
                return;
            }

            if (keywordLabelPatterns.Any(k => !k.KeywordLabel.EndsWith(":")))
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_HEADER_FORMAT"));
            }
        }

        /// <summary>
        /// Every ID referenced by any pattern must be in keywordIds. Repeated IDs are fine.
        /// </summary>
        internal static void ValidateKeywordIDs(this IEnumerable<KeywordLabelPattern> keywordLabelPatterns, List<long> keywordIds)
        {
            if (keywordLabelPatterns == null)
            {
                return;
            }

            if (keywordLabelPatterns.SelectMany(k => k.KeywordIds).Any(keywordID => !keywordIds.Contains(keywordID)))
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_HEADER_FORMAT"));
            }
        }

        /// <summary>
        /// Zero or negative counts fail.
        /// </summary>
        internal static void ValidateHeaderLineCountConfiguration(this long headerLineCount)
        {
            if (headerLineCount <= 0)
            {
                throw new MedicalRecordsBadConfigurationException(Strings.GetString("STR_RC_ERROROCCURRED"));
            }
        }

        /// <summary>
        /// A document with the same number of lines as the header passes. With 3 lines and a header
        /// count of 4, it fails.
        /// </summary>
        internal static void ValidateHeaderSize(this int documentLineCount, long headerLineCount)
        {
            if (documentLineCount < headerLineCount)
            {
                throw new MedicalRecordsBadConfigurationException(Strings.GetString("STR_RC_ERROROCCURRED"));
            }
        }

        /// <summary>
        /// Two rules: every label must start some header line, and no header line may contain more
        /// than one label anywhere in it. For example, the labels "Name:" and "Patient Name:" both
        /// occur in "Patient Name: X", so this fails. Unlike the other validators, a null set is
        /// not accepted.
        /// </summary>
        internal static void ValidateHeaderKeywordLabelsMatchConfiguration(this IEnumerable<KeywordLabelPattern> keywordLabelPatterns, List<string> headerLines)
        {
            if (!keywordLabelPatterns.All(k => headerLines.Any(h => h.StartsWith(k.KeywordLabel))))
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_HEADER_FORMAT"));
            }

            if (headerLines.Any(headerLine => keywordLabelPatterns.Where(k => headerLine.Contains(k.KeywordLabel)).Count() > 1))
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_HEADER_FORMAT"));
            }
        }

        internal static List<string> ReadTextLines(this Stream stream, Encoding encoding)
        {
            // Rewinds first, so the whole stream is read whatever its position. A byte order mark
            // in the data can override the given encoding. An empty stream gives an empty list.
            stream.Seek(0, SeekOrigin.Begin);
            var lines = new List<string>();
            //reader should not close the stream here as it is managed elsewhere so we pass true to it as its leaveOpen param (last parameter in the constructor)
            using (StreamReader reader = new StreamReader(stream, encoding, true, 1024, true))
            {
                while (!reader.EndOfStream)
                {
                    lines.Add(reader.ReadLine());
                }
            }
            return lines;
        }

        /// <summary>
        /// Each line is written with a trailing newline. The writer leaves the MemoryStream open,
        /// and the stream is rewound so the caller can read it from the start.
        /// </summary>
        internal static Stream ToStream(this List<string> lines, Encoding encoding)
        {
            Stream returnStream = new MemoryStream();
            using (StreamWriter writer = new StreamWriter(returnStream, encoding, 1024, true))
            {
                lines.ForEach(l => writer.WriteLine(l));
                writer.Flush();
            }
            returnStream.Seek(0, SeekOrigin.Begin);
            return returnStream;
        }
    }
}
