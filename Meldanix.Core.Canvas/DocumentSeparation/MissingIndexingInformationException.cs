/*
 * Argument exception whose message is a localized string built from the document model's client
 * name when the exception is created.
 */
using Meldanix.Common.Core.Model.DocumentSeparation;
using Meldanix.Localization;
using System;

namespace Meldanix.Core.Canvas.DocumentSeparation
{
    public class MissingIndexingInformationException : ArgumentException
    {
        public MissingIndexingInformationException(DocumentModel documentModel)
        {
            _message = Strings.GetString("STR_RC_MISSING_INDEXING_MESSAGE", documentModel.ClientName);
        }

        /// <summary>
        /// The base ArgumentException is built without a message, so this override is the only
        /// source of the text.
        /// </summary>
        public override string Message
        {
            get
            {
                return _message;
            }
        }

        private readonly string _message;
    }
}
