/*
 * Produces a plain-text value for a document property placeholder, choosing the text by the
 * DocumentProperty key. Depending on the key, the value is the current time, the handle or stored
 * date of the document with DocID, or a fixed three-line sample. The document-based keys add a
 * trace comment only when the document is found.
 */
using System;
using System.Globalization;
using Meldanix.Core;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.Localization;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// Document Property Placeholder Data
    /// </summary>
    internal class DocPropPlaceholderData : PlaceholderData, IDocPropPlaceholderData
    {
        #region Construct

        public DocPropPlaceholderData(ISession session)
        {
            Session = session;
        }

        #endregion Construct

        #region Properties and Property access methods

        public long DocID
        {
            get;
            set;
        }

        /// <summary>
        /// A property of the document this returns the value of.
        /// </summary>
        public string DocumentProperty
        {
            get;
            set;
        }

        public string Format
        {
            get;
            set;
        }

        public override PlaceholderContents PlaceholderContents
        {
            get
            {
                return PlaceholderContents.PlainText;
            }
        }

        #endregion Properties and Property Access Methods

        #region Methods

        protected override object getValue()
        {
            string result = string.Empty;
            // Keys are compared case-insensitively with the invariant culture, except
            // MultiLinePlainText, which must match case exactly; an unknown or null key returns an
            // empty string.
            if (string.Compare(DocumentProperty, "STR_CompositionDate", true, CultureInfo.InvariantCulture) == 0)
            {
                // Uses the current local time in the general "G" format of the current culture.
                result = DateTime.Now.ToString("G");
            }
            else if (string.Compare(DocumentProperty, "STR_DocumentHandle", true, CultureInfo.InvariantCulture) == 0
                || string.Compare(DocumentProperty, "STR_RC_DOCUMENTHANDLE", true, CultureInfo.InvariantCulture) == 0)
            {
                // The cast requires the session to be a Meldanix.Core.Session and throws
                // otherwise; a missing document leaves the result empty and adds no comment.
                Document targetDoc = Meldanix.Services.ItemCacher.GetDocument((Meldanix.Core.Session)Session, DocID);
                if (targetDoc != null)
                {
                    result = targetDoc.ID.ToString();
                    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_DOCUMENTHANDLE_PLACEHOLDER")));
                }
            }
            else if (string.Compare(DocumentProperty, "STR_DocumentDate", true, CultureInfo.InvariantCulture) == 0
                || string.Compare(DocumentProperty, "STR_RC_DOCUMENTDATE", true, CultureInfo.InvariantCulture) == 0)
            {
                Document targetDoc = Meldanix.Services.ItemCacher.GetDocument((Meldanix.Core.Session)Session, DocID);
                if (targetDoc != null)
                {
                    result = targetDoc.DateStored.ToString(Format);
                    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_DocumentDate_Placeholder")));
                }
            }
            else if (string.Compare(DocumentProperty, "MultiLinePlainText", false, CultureInfo.InvariantCulture) == 0)
            {
                // Fixed text of three lines separated by CRLF, independent of DocID.
                result = "Line1\r\nLine2\r\nLine3";
            }

            return result;
        }

        #endregion Methods
    }
}
