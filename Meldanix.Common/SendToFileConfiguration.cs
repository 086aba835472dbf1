using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Common.Scanning;
using Meldanix.Localization;

namespace Meldanix.Common
{
    /// <summary>
    /// Base class for interacting with the various supported
    /// scan processor configuration settings.
    /// </summary>
    [DataContract, KnownType(typeof(SendToFileConfiguration))]
    public abstract class CustomProcessorConfiguration : ConfigurationBase
    {
        private string _processorName;

        protected CustomProcessorConfiguration()
        {
        }

        /// <summary>
        /// The name of the processor configuration.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ProcessorName
        {
            // With no name set, the getter falls back to the localized type name. Serialization
            // reads the getter, so that text is stored as the name.
            get { return _processorName ?? LocalizedProcessorTypeName; }
            // SetProperty raises change events only when the value differs.
            set { SetProperty(ref _processorName, value, "ProcessorName"); }
        }

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}"/> collection of <see cref="CustomProcessorConfiguration" /> objects 
        /// that are available in the product.
        /// </summary>
        public static IEnumerable<CustomProcessorConfiguration> AvailableConfigurations
        {
            // Each enumeration builds new instances, so edits to one result are not seen on the
            // next enumeration.
            get
            {
                yield return new SendToFileConfiguration();
            }
        }

        public abstract string LocalizedProcessorTypeName { get; }
    }

    /// <summary>
    /// Describes a configuration used to send content to a 
    /// local file on the scanning workstation.
    /// </summary>
    [DataContract]
    public class SendToFileConfiguration : CustomProcessorConfiguration
    {
        /// <summary>
        /// This placeholder extension is appended only when ui is true.
        /// </summary>
        private const string GENERICFILEEXTENSION = ".xxx";

        public SendToFileConfiguration()
        {
        }

        public override string LocalizedProcessorTypeName
        {
            get { return Strings.GetString("STR_OS_SENDTOFILE"); }
        }

        /// <summary>
        /// The delimiter used to separate file name keyword values.
        /// </summary>
        [DataMember]
        public string Delimiter
        {
            get;
            set;
        }

        /// <summary>
        /// The path to save the file.
        /// </summary>
        [DataMember]
        public string FilePath
        {
            get;
            set;
        }

        /// <summary>
        /// The filename of the resulting file.
        /// </summary>
        [DataMember]
        public List<FileNamePartConfiguration> FileNameParts
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the string representation of the file name.
        /// </summary>
        public string GetFileNamePreview()
        {
            // Preview passes zero ids, but ui=true prints the part names instead of the numbers.
            return GetFileName(true, 0, 0, 0);
        }

        /// <summary>
        /// Gets the string representation of the file name.
        /// </summary>
        /// <param name="ui">True if this should be formatted for display to the user.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <param name="documentID">The document ID.</param>
        /// <param name="pageID">The page ID.</param>
        public string GetFileName(bool ui, long batchID, long documentID, long pageID)
        {
            StringBuilder fileName = new StringBuilder();

            if (FileNameParts != null && FileNameParts.Count > 0)
            {
                // populate the file name according to the parts and delimiter configured
                for (int i = 0; i < FileNameParts.Count; ++i)
                {
                    // The delimiter goes before every part except the first. A null Delimiter
                    // joins the parts directly.
                    if (i > 0 && this.Delimiter != null)
                    {
                        fileName.Append(Delimiter);
                    }
                    // FileNamePart is stored as a long and cast here. Any value other than
                    // BatchID, DocumentID or PageID is treated as static text.
                    switch ((SendToFileNameParts)FileNameParts[i].FileNamePart)
                    {
                        case SendToFileNameParts.BatchID:
                            if (ui)
                            {
                                fileName.Append("BatchID");
                            }
                            else
                            {
                                fileName.Append(batchID);
                            }
                            break;
                        case SendToFileNameParts.DocumentID:
                            if (ui)
                            {
                                fileName.Append("DocumentID");
                            }
                            else
                            {
                                fileName.Append(documentID);
                            }
                            break;
                        case SendToFileNameParts.PageID:
                            if (ui)
                            {
                                fileName.Append("PageID");
                            }
                            else
                            {
                                fileName.Append(pageID);
                            }
                            break;
                        default:
                            if (this.FileNameParts[i].StaticValue != null)
                            {
                                // Characters Windows forbids in file names are stripped, so
                                // "A/B:C" becomes "ABC". An empty value appends nothing but keeps
                                // the preceding delimiter.
                                fileName.Append(Regex.Replace(this.FileNameParts[i].StaticValue, @"[<>:""/\\|?*]", String.Empty));
                            }
                            else
                            {
                                // A null static value removes the delimiter just added for this
                                // part. Example with "_": BatchID, null, PageID previews as
                                // "BatchID_PageID.xxx".
                                if (i > 0 && this.Delimiter != null && fileName.Length >= this.Delimiter.Length)
                                {//removing the delimiter added if the static value was added and empty,
                                 //possibly put this in the 'web' interface for checking empty values->
                                 //which may be the better solution.
                                    fileName.Remove(fileName.Length - this.Delimiter.Length, this.Delimiter.Length);
                                }
                            }
                            break;

                    }
                }
            }

            if (ui)
            {
                fileName.Append(SendToFileConfiguration.GENERICFILEEXTENSION);
            }

            // With no parts configured, the result is the document id when ui is false and ".xxx"
            // when ui is true.
            return fileName.Length == 0 ? documentID.ToString() : fileName.ToString();
        }
    }

    /// <summary>
    /// Each entry is one file-name part. FileNamePart holds a SendToFileNameParts value, and
    /// StaticValue is used only for parts outside the three id kinds.
    /// </summary>
    [DataContract]
    public class FileNamePartConfiguration
    {
        [DataMember]
        public Guid UniqueID { get; set; }
        [DataMember]
        public long FileNamePart { get; set; }

        [DataMember]
        public string StaticValue { get; set; }
    }
}
