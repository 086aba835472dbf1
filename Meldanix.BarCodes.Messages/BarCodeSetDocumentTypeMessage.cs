using System;
using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    /// <summary>
    /// Defines a message that indicates that a BarCode command set the Document Type on the page, or
    /// was used in the evaluation of Document Type.
    /// </summary>
    [DataContract]
    public class BarCodeSetDocumentTypeMessage : UserVisibleMessage
    {
        /// <summary>
        /// The ID must be zero or more. The text shows the raw ID, not a Document Type name.
        /// </summary>
        public BarCodeSetDocumentTypeMessage(long newDocumentTypeID)
        {
            if (newDocumentTypeID < 0)
                throw new ArgumentOutOfRangeException(nameof(newDocumentTypeID));

            NewDocumentTypeID = newDocumentTypeID;
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_DOCTYPESET", NewDocumentTypeID);
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Gets the ID of the Document Type that was used in the evaluation.
        /// </summary>
        [DataMember(IsRequired = true)]
        public long NewDocumentTypeID { get; private set; }

        #endregion
    }

    /// <summary>
    /// Specialization of <see cref="BarCodeSetDocumentTypeMessage"/> that indicates that a BarCode 
    /// script command requested to set the Document Type.
    /// </summary>
    [DataContract]
    public sealed class BarCodeScriptSetDocumentTypeMessage : BarCodeSetDocumentTypeMessage
    {
        /// <summary>
        /// This repeats the check the base constructor already makes, so a negative ID throws
        /// before this body runs.
        /// </summary>
        public BarCodeScriptSetDocumentTypeMessage(long newDocumentTypeID)
            : base(newDocumentTypeID)
        {
            if (newDocumentTypeID < 0)
                throw new ArgumentOutOfRangeException(nameof(newDocumentTypeID));
        }
    }

    /// <summary>
    /// Tells the user that the page's Document Type went back to its initial value. It carries no
    /// data.
    /// </summary>
    [DataContract]
    public sealed class BarCodeRevertedToInitialDocumentTypeMessage : UserVisibleMessage
    {
        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_REVERTDOCTYPE");
            }
        }

        #endregion
    }

    /// <summary>
    /// The requested ID is not validated and is not shown in the text. It is there only for
    /// receivers that read the property.
    /// </summary>
    [DataContract]
    public sealed class BarCodeDocumentTypeNotAllowedMessage : UserVisibleMessage
    {
        public BarCodeDocumentTypeNotAllowedMessage(long requestedDocumentTypeID)
        {
            RequestedDocumentTypeID = requestedDocumentTypeID;
        }

        #region UserVisibleMessage Implementation

        public override string Text
        {
            get
            {
                return Strings.GetString("STR_UC_DOCTYPE_NOT_ALLOWED");
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// This member is optional, unlike NewDocumentTypeID, so a payload without it still
        /// deserializes and leaves the value at 0.
        /// </summary>
        [DataMember]
        public long RequestedDocumentTypeID { get; private set; }

        #endregion
    }
}
