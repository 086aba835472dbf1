/*
 * A general-purpose barcode processing message whose text and severity are chosen by the caller
 * rather than fixed by the type. It stores the page number, the raw text and the warning flag.
 * Text returns the text without localization.
 */
using System;
using System.Runtime.Serialization;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public sealed class BarCodeManagerMessage : UserVisibleMessage
    {
        public BarCodeManagerMessage(long pageNumber, string message, bool isWarning)
        {
            if (pageNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(pageNumber));
            RContract.RequiresNotNull(message, nameof(message));

            PageNumber = pageNumber;
            Message = message;
            // Severity is set per instance here, so the same type can carry either an
            // informational line or a warning.
            IsWarning = isWarning;
        }

        #region Accessors

        [DataMember(IsRequired = true)]
        public string Message { get; private set; }

        #endregion

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get { return Message; }
        }

        #endregion
    }
}
