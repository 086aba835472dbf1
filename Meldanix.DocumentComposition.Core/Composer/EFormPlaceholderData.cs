/*
 * Supplies the value of an electronic form input by name, reading the form fields of the document
 * with the given ID. The parsed fields are stored in PlaceholderCache.EFormValues on first use and
 * reused by later reads, so the document is fetched only while that cache is empty. Any failure is
 * logged as a warning and yields an empty string.
 */
using System;
using Meldanix.Core;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.Localization;
using Microsoft.Extensions.Logging;
using Logger = Meldanix.Logging.Logger;
using Meldanix.Logging;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// Special class to handle how eForms manage their fields differently than other documents
    /// </summary>
    internal class EFormPlaceholderData : PlaceholderData, IEFormPlaceholderData
    {
        /// <summary>
        /// Fixed at construction: the document whose form is read and the input name to look for.
        /// </summary>
        private readonly long _docID;
        private readonly string _inputName;

        #region Construct

        public EFormPlaceholderData(ISession session, long docID, string inputName)
        {
            Session = session;
            _docID = docID;
            _inputName = inputName;
        }

        #endregion Construct

        #region Properties and Property access methods

        public override PlaceholderContents PlaceholderContents
        {
            get
            {
                return PlaceholderContents.PlainText;
            }
        }
        #endregion Properties and Property Access Methods

        #region Methods

        // Find the eform input based on name and return its value
        protected override object getValue()
        {
            try
            {
                // A missing document returns empty without filling the cache, so the next read
                // tries to load it again.
                if (PlaceholderCache.EFormValues == null)
                {
                    Document document = Meldanix.Services.ItemCacher.GetDocument((Meldanix.Core.Session)Session, _docID);
                    if (document == null)
                    {
                        return string.Empty;
                    }

                    PlaceholderCache.EFormValues = Meldanix.Core.HTML.HTMLServices.GetDocumentFields((Meldanix.Core.Session)Session, document);
                }

                foreach (string fieldName in PlaceholderCache.EFormValues.FieldNames)
                {
                    string value = PlaceholderCache.EFormValues.GetFirstValue(fieldName);

                    // Names match case-insensitively; a matching field whose first value is null
                    // is skipped, and the loop moves on to later names. Null characters are
                    // stripped from a returned value.
                    if (string.Equals(_inputName, fieldName, StringComparison.InvariantCultureIgnoreCase) && value != null)
                    {
                        string sanitizedValue = value.Replace("\0", "");

                        Comments.Add(new DocCompComments(Strings.GetString("STR_DC_EForm_FieldName"), fieldName));
                        return sanitizedValue;
                    }
                }
            }
            catch
            {
                // The exception is not rethrown, so callers cannot tell a failed lookup from an
                // input that was not found.
                Logger.ILogger.LogWithProfile(
                    LogLevel.Warning,
                    "Document Composition",
                    "Could not retrieve value for electronic form input: {InputName}",
                    _inputName
                    );
            }

            // Reached when no field name matches with a non-null value, or after a caught
            // exception.
            return string.Empty;
        }

        #endregion Methods
    }
}
