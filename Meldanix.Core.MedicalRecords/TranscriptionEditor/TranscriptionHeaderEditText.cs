using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.DeficiencyPop;
using Meldanix.Keywords;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.TranscriptionEditor
{
    /// <summary>
    /// Object for editing text transcription headers.
    /// </summary>
    public class TranscriptionHeaderEditText : ITranscriptionHeaderEditText
    {
        private const long TextFileTypeID = 1;

        private ISession _session;
        private IDocumentStorage _documentStorage;

        /// <summary>
        /// Constructs a new instance of TranscriptionHeaderEditText.
        /// </summary>
        /// <param name="session">Current OnBase session.</param>
        /// <param name="documentStorage">Instance of object for performing document storage operations.</param>
        public TranscriptionHeaderEditText(ISession session, IDocumentStorage documentStorage)
        {
            _session = session;
            _documentStorage = documentStorage;
        }

        /// <summary>
        /// Updates transcription headers based on latest keyword values.
        /// </summary>
        /// <param name="documentID">Document ID of a text transcription document. Not HL7.</param>
        /// <param name="textHeaderKeywordLabelPatternSet">Rendering instructions for Text header creation.</param>
        public void UpdateTextTranscriptionHeadersWithLatestKeywords(long documentID, TextHeaderKeywordLabelPatternSet textHeaderKeywordLabelPatternSet)
        {
            Document doc = TranscriptionHeaderEditPermissions.GetDocumentCheckPermissions(_session, documentID);
            // Unlike the RTF path, the HL7 transcription is kept here because it supplies the
            // configured header line count.
            TranscriptionHeaderEditPermissions.CheckPermissions(_session, doc.DocumentTypeID); // check permissions again with document type ID in case it was changed
            HL7Transcription hl7Transcription = doc.GetHL7Transcription(_session);              // check if document type is HL7 transcription

            Revision textTranscriptionRevision = doc.Revisions
                .OrderByDescending(r => r.ID).FirstOrDefault(_ => _.Renditions.Cast<Rendition>().Any(rendition => rendition.FileType.ID.Equals(TextFileTypeID)));

            if (textTranscriptionRevision == null)
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_MISSING_TEXT_RENDITION"));
            }

            IEnumerable<KeywordLabelPattern> keywordLabelPatterns = textHeaderKeywordLabelPatternSet.HeaderFirst;
            keywordLabelPatterns.ValidateKeywordLabelsEndWithQualifier();                      // check if labels end in ":" or other valid single char delimiter

            // Only the first HeaderLines lines of the text are treated as the header; label
            // validation and replacement are both limited to them.
            long headerLineCount = hl7Transcription.HeaderLines;
            headerLineCount.ValidateHeaderLineCountConfiguration();                       // this header line count comes from the configuration setting

            List<long> keywordTypeIDs = doc.KeywordTypeContainer.KeywordTypes.Select(k => k.ID).ToList();
            List<IKeyword> documentKeywords = doc.KeywordRecords.Cast<KeywordRecord>().SelectMany(f => f.Keywords.Cast<IKeyword>()).ToList();

            keywordLabelPatterns.ValidateKeywordIDs(keywordTypeIDs);                           // check if labels any have invalid ids

            Rendition textTranscriptionRendition = textTranscriptionRevision.Renditions[TextFileTypeID];

            DocumentDataProvider documentProvider = new DocumentDataProvider((Session)_session);

            // Read before the new revision is stored, so it reflects the document as it was before
            // this edit.
            bool isBurned = doc.IsBurned(_session);

            using (PageData text = documentProvider.GetDocument(textTranscriptionRendition, ContentType.Original))
            {
                Stream updatedTextDoc = updateTextHeader(text.Stream, headerLineCount, keywordLabelPatterns, documentKeywords);

                // The original rendition's file extension is kept instead of a fixed text
                // extension.
                _documentStorage.StoreDocumentRevision(doc, updatedTextDoc, textTranscriptionRendition.FileExtension, (FileTypes)TextFileTypeID);

                doc.MoveNotesToLatestRevision(_session);

                // A burned document gets a reburn deficiency after the edit is stored, so the new
                // text is burned again.
                if (isBurned)
                {
                    CreateReburnDeficiency(documentID);
                }
            }
        }

        /// <summary>
        /// Replaces every header line that starts with a configured label with the label followed
        /// by the formatted values; other lines are unchanged.
        /// </summary>
        internal Stream updateTextHeader(Stream textStream, long headerLineCount, IEnumerable<KeywordLabelPattern> keywordLabelPatterns, List<IKeyword> keywords)
        {
            List<string> text = textStream.ReadTextLines(Encoding.UTF8);

            // Runs before the header slice is taken, so a file shorter than the header count fails
            // here instead of throwing an index error in the loop.
            text.Count().ValidateHeaderSize(headerLineCount); // check if header is too small

            keywordLabelPatterns.ValidateHeaderKeywordLabelsMatchConfiguration(new List<string>(text.Take((int)headerLineCount)));    // check if all labels are present in first HeaderLineCount lines of the document

            for (int i = 0; i < headerLineCount; i++)
            {
                string headerLine = text[i];
                KeywordLabelPattern keyword = keywordLabelPatterns.FirstOrDefault(k => headerLine.StartsWith(k.KeywordLabel));

                if (keyword != null)
                {
                    object[] keywordValues = keyword.GetKeywordValues(keywords);
                    // The label is prefixed to the format string, so any brace characters in a
                    // label would be read as format items.
                    string output = string.Format(keyword.KeywordLabel + keyword.KeywordPatternFormat, keywordValues);

                    text[i] = output;
                }
            }

            return text.ToStream(Encoding.UTF8);
        }

        internal void CreateReburnDeficiency(long documentID)
        {
            CompletedDocumentDeficiency document = getCompletedDocumentDeficiency(documentID);
            DocumentDeficiency.CreateEditableTextTranscriptionReburnDeficiency((Session)_session, documentID, document.ChartID, document.PhysicianCompletedID);
        }

        /// <summary>
        /// Returns the last completed transcription deficiency recorded on the document, the one
        /// that burned it, or null if there is none.
        /// </summary>
        internal CompletedDocumentDeficiency getCompletedDocumentDeficiency(long documentID)
        {
            CompletedDocumentDeficiencyDataAccess completedDocumentDeficiencyDataAccess = new CompletedDocumentDeficiencyDataAccess((Session)_session);

            CompletedDocumentDeficiency incurredDeficiency = completedDocumentDeficiencyDataAccess
                .GetDeficienciesOnDocument(documentID, DeficiencyType.Transcription).LastOrDefault();
            return incurredDeficiency;
        }
    }
}
