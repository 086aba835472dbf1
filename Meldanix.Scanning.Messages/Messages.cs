using System.Runtime.Serialization;
using Meldanix.Localization;
using Meldanix.ServiceModel.Messages;
using Meldanix.Scanning.OnBase;

namespace Meldanix.Scanning.Messages
{
    /// <summary>
    /// Defines a unit of messaging that indicates that a scan operation has started for a message source.
    /// <para>This message should not have a progress or completion percent value because we do not know
    /// the total duration of the scan.</para>
    /// </summary>
    [DataContract]
    public sealed class ScanStartedMessage : Message
    {
        /// <summary>
        /// Gets the message text.
        /// </summary>
        public string Text
        {
            // This property is not a DataMember. The text is rebuilt on each read and never
            // serialized.
            get
            {
                return Strings.GetString("STR_UC_SCAN_START");
            }
        }

        /// <summary>
        /// Gets or sets the type of scan operation.
        /// </summary>
        [DataMember]
        public ScanOperation ScanOperation { get; set; }
    }

    /// <summary>
    /// Indicates that a paper jam has occurred during a scan
    /// </summary>
    [DataContract]
    public sealed class PaperJamMessage : Message
    {
        /// <summary>
        /// Gets the message text
        /// </summary>
        public string Text
        {
            // This message carries no data, so the receiver gets only the type, and the localized
            // advice text is built there.
            get
            {
                return Strings.GetString("STR_PAPER_JAM_WITH_ADVICE");
            }
        }
    }
}
