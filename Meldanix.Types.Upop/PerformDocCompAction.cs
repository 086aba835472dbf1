using System;
using System.Text;
using Meldanix.Canvas.Automation;
using Meldanix.Public;
using Meldanix.Types.Upop;

// ReSharper disable once CheckNamespace
namespace Meldanix.Types.Upop
{
    [Serializable]
    public class PerformDocCompAction : UpopAction, ISupportUriSharing, IEquatable<PerformDocCompAction>
    {
        #region Constructors
        /// <summary>
        /// Serialize the component processing service for the given doc
        /// </summary>
        /// <param name="docId">The unique identifier of the document to perform component processing for.</param>
        /// <param name="dctemplateId">The document template ID</param>
        /// <param name="objectId">The unique identifier of the object (if single page/fixed)</param>
        /// <param name="docTypeId">The unique identifier of the document type.</param>
        /// <param name="xml">The keyword data for the document to archive.</param>
        /// <param name="forceDocType">Whether to show the document type splash screen.</param>
        /// <param name="forcePreview">Whether to show the document preview.</param>
        /// <param name="inheritKeywords">Whether to inherit values from previously-archived documents.</param>
        /// <param name="disableImportDialog">Whether to show the import document dialog.</param>
        /// <param name="viewAfterArchiving">Whether to show the imported document.</param>
        /// <param name="interactive">Whether to allow interaction from the user.</param>
        /// <param name="libraryName">The library name that was specified in UPOP. (Optional)</param>
        /// <param name="templateName">The template name that was specified in UPOP. (Optional)</param>
        public PerformDocCompAction(long docId = 0, long dctemplateId = 0, long objectId = 0, long docTypeId = 0, string xml = "",
            bool? forceDocType = null, bool? forcePreview = null, bool? inheritKeywords = null, bool? disableImportDialog = null,
            bool? viewAfterArchiving = null, bool? interactive = null, string libraryName = null, string templateName = null)
        {
            DocID = docId;
            DCTemplateID = dctemplateId;
            ObjectID = objectId;
            DocTypeID = docTypeId;
            Xml = xml;
            ForceDocType = forceDocType;
            ForcePreview = forcePreview;
            InheritKeywords = inheritKeywords;
            DisableImportDialog = disableImportDialog;
            ViewAfterArchiving = viewAfterArchiving;
            Interactive = interactive;
            LibraryName = libraryName;
            TemplateName = templateName;
        }
        #endregion

        /// <summary>
        /// The unique identifier of the document to perform component processing for.
        /// </summary>
        public long DocID { get; set; }

        /// <summary>
        /// The unique identifier of the document template
        /// </summary>
        public long DCTemplateID { get; private set; }

        /// <summary>
        /// The unique identifier of the object (if single page)
        /// </summary>
        public long ObjectID { get; private set; }
        
        /// <summary>
        /// The unique identifier of the document type.
        /// </summary>
        public long DocTypeID { get; private set; }

        /// <summary>
        /// The keyword data for the document to archive.
        /// </summary>
        public string Xml { get; private set; }

        /// <summary>
        /// The 'Force Document Type Dialog' is displayed when true.
        /// </summary>
        public bool? ForceDocType { get; private set; }

        /// <summary>
        /// The 'Preview' document type dialog is displayed when true.
        /// </summary>
        public bool? ForcePreview { get; private set; }

        /// <summary>
        /// Displayed when importing a document with pre-existing keyword values
        /// When true, this does not inherit the previously entered values
        /// </summary>
        public bool? InheritKeywords { get; private set; }

        /// <summary>
        /// The 'Import Document' dialog is displayed when true.
        /// This dialog is controlled by system configuration setting
        /// </summary>
        public bool? DisableImportDialog { get; private set; }

        /// <summary>
        /// The View documents automation service is run after the archival.
        /// </summary>
        public bool? ViewAfterArchiving { get; private set; }

        /// <summary>
        /// The automation processing is interactive when true.
        /// </summary>
        public bool? Interactive { get; private set; }

        /// <summary>
        /// The library name that is specified in the uopp url.
        /// </summary>
        public string LibraryName { get; private set; }

        /// <summary>
        /// The template name that is specified in the uopp url.
        /// </summary>
        public string TemplateName { get; private set; }

        public override object GetHash()
        {
            // The hash comes from GetHashCode, which reads only field values, so equal actions
            // give equal hashes.
            return this.GetHashCode();
        }

        /// <summary>
        /// This is the URI that can be copied for the equivalent URL scheme
        /// </summary>
        /// <returns>The complete URL to serialize the component processing service for the given document.</returns>
        public string ResolveUri()
        {
            return buildUri();
        }

        #region Private Methods
        /// <summary>
        /// This is the URL to the component processing endpoint for the Web Service
        /// </summary>
        /// <returns>The component processing endpoint for the Web Service.</returns>
        private string buildUri()
        {
            var builder = new StringBuilder();
            // Every link starts with docId, even when it is 0; every other parameter is added only
            // when it is set.
            const string scheme = "onbase://dc/c/";
            builder.Append(scheme);
            builder.Append("?docId=");
            builder.Append(DocID);

            if (DCTemplateID > 0)
            {
                builder.Append("&dcTemplateId=");
                builder.Append(DCTemplateID);
            }

            if (DocTypeID > 0)
            {
                builder.Append("&docTypeId=");
                builder.Append(DocTypeID);
            }

            if (ObjectID > 0)
            {
                builder.Append("&objectId=");
                builder.Append(ObjectID);
            }

            if (!string.IsNullOrEmpty(Xml))
            {
                builder.Append("&xml=");
                // Xml, LibraryName and TemplateName are URL-encoded, so characters such as
                // "&" or "=" in them do not change how the query is split.
                builder.Append(Uri.EscapeDataString(Xml));
            }

            if (ForceDocType != null)
            {
                builder.Append("&forceDocType=");
                // Flags are written as 1 or 0. Null flags are left out, which is different from
                // false.
                builder.Append(Convert.ToInt64(ForceDocType.Value));
            }

            if (ForcePreview != null)
            {
                builder.Append("&forcePreview=");
                builder.Append(Convert.ToInt64(ForcePreview.Value));
            }

            if (InheritKeywords != null)
            {
                builder.Append("&inheritKeywords=");
                builder.Append(Convert.ToInt64(InheritKeywords.Value));
            }

            if (DisableImportDialog != null)
            {
                builder.Append("&disableImportDlg=");
                builder.Append(Convert.ToInt64(DisableImportDialog.Value));
            }

            if (ViewAfterArchiving != null)
            {
                builder.Append("&viewAfterArchiving=");
                builder.Append(Convert.ToInt64(ViewAfterArchiving.Value));
            }

            if (Interactive != null)
            {
                builder.Append("&interactive=");
                builder.Append(Convert.ToInt64(Interactive.Value));
            }

            if (!string.IsNullOrEmpty(LibraryName))
            {
                builder.Append("&libraryName=");
                builder.Append(Uri.EscapeDataString(LibraryName));
            }

            if (!string.IsNullOrEmpty(TemplateName))
            {
                builder.Append("&templateName=");
                builder.Append(Uri.EscapeDataString(TemplateName));
            }

            // The signature is appended last, after all parameters.
            builder.Append("&Sig=");
            builder.Append(ComputeSignature());

            return builder.ToString();
        }

        #endregion
        #region Object Override Methods
        public bool Equals(PerformDocCompAction other)
        {
            // Equals always returns false, even when the argument is this same instance.
            return false;
        }

        public override bool Equals(Object obj)
        {
            return false;
        }

        public override int GetHashCode()
        {
            var retVal = DocID.GetHashCode();
            // 397 is an odd multiplier that spreads each field before XOR; the arithmetic wraps on
            // overflow because the project is unchecked by default.
            retVal = (retVal * 397) ^ DCTemplateID.GetHashCode();
            retVal = (retVal * 397) ^ ObjectID.GetHashCode();
            retVal = (retVal * 397) ^ DocTypeID.GetHashCode();
            if (!string.IsNullOrEmpty(Xml))
                retVal = (retVal * 397) ^ UpopUtils.GetNonRandomizedHashCode(Xml);
            retVal = (retVal * 397) ^ ForceDocType.GetHashCode();
            retVal = (retVal * 397) ^ ForcePreview.GetHashCode();
            retVal = (retVal * 397) ^ InheritKeywords.GetHashCode();
            retVal = (retVal * 397) ^ DisableImportDialog.GetHashCode();
            retVal = (retVal * 397) ^ ViewAfterArchiving.GetHashCode();
            retVal = (retVal * 397) ^ Interactive.GetHashCode();
            if (!string.IsNullOrEmpty(LibraryName))
                retVal = (retVal * 397) ^ UpopUtils.GetNonRandomizedHashCode(LibraryName);
            if (!string.IsNullOrEmpty(TemplateName))
                retVal = (retVal * 397) ^ UpopUtils.GetNonRandomizedHashCode(TemplateName);
            return retVal;
        }
        #endregion
    }
}
