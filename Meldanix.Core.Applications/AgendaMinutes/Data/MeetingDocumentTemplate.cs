/*
 * Wraps a document generation template record, exposing each column as a typed property that reads
 * and writes it directly, plus three boolean views over the shared Flags bitfield. The
 * compile-template view also consults the generation type. A static lookup builds a
 * MinutesDataAccess on the given session and returns the template for an id.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Applications.AgendaMinutes.Common;


namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingDocumentTemplate : CoreDataObjectContainerSessionBased<FenteLor.amdocgentemplate>
    {
        #region ~ Constructors ~
        public MeetingDocumentTemplate()
        {
        }

        public MeetingDocumentTemplate(amdocgentemplate documentGenerationTemplate)
        {
            // We're linking to the data object since we really don't need to change anything
            this.dataObject = documentGenerationTemplate;
        }
        #endregion

        #region ~ Properties ~
        /// <summary>
        /// Every property here passes straight through to a column of the wrapped record and keeps
        /// no copy, so reads reflect the record's current values.
        /// </summary>
        public long Id
        {
            get { return this.dataObject.docgennum; }
            set { this.dataObject.docgennum = value; }
        }

        public string Name
        {
            get { return this.dataObject.docgenname; }
            set { this.dataObject.docgenname = value; }
        }

        /// <summary>
        /// Stored independently of IsStyleSheet, which is a flag bit; setting either one leaves the
        /// other unchanged.
        /// </summary>
        public string StyleSheet
        {
            get { return this.dataObject.docgenstylesheet; }
            set { this.dataObject.docgenstylesheet = value; }
        }

        public long DocumentId
        {
            get { return this.dataObject.itemnum; }
            set { this.dataObject.itemnum = value; }
        }
        
        /// <summary>
        /// Shared bitfield behind IsSaveToOnbase, IsStyleSheet and IsCompileTemplate; assigning it
        /// directly replaces all of those bits at once.
        /// </summary>
        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

        /// <summary>
        /// When this equals DocumentGenerationTypes.AcroForm, IsCompileTemplate reads true
        /// regardless of the flag bits.
        /// </summary>
        public long DocGenType
        {
            get { return this.dataObject.docgentype; }
            set { this.dataObject.docgentype = value; }
        }

        public long DocumentTypeId
        {
            get { return this.dataObject.itemtypenum; }
            set { this.dataObject.itemtypenum = value; }
        }

        public long FileTypeId
        {
            get { return this.dataObject.filetypenum; }
            set { this.dataObject.filetypenum = value; }
        }

        public string FileExtension
        {
            get { return this.dataObject.fileextension; }
            set { this.dataObject.fileextension = value; }
        }

        public string SaveFilePath
        {
            get { return this.dataObject.amfilepath; }
            set { this.dataObject.amfilepath = value; }
        }
        #endregion

        #region ~ Convenience properties ~

        /// <summary>
        /// Each flag setter passes the current Flags and the new value to FlagUtility.SetFlag and
        /// writes the returned value back through Flags, so the change lands in the record's flags
        /// column.
        /// </summary>
        public bool IsSaveToOnbase
        {
            get { return FlagUtility.IsFlagSet(Flags, AgendaDocument.SaveToOnBase); }
            set { Flags = FlagUtility.SetFlag(Flags, AgendaDocument.SaveToOnBase, value); }
        }

        public bool IsStyleSheet
        {
            get { return FlagUtility.IsFlagSet(Flags, AgendaDocument.StyleSheet); }
            set { Flags = FlagUtility.SetFlag(Flags, AgendaDocument.StyleSheet, value); }
        }

        /// <summary>
        /// The getter and setter consult different inputs: setting false clears only the
        /// CompileTemplate bit, so an AcroForm template still reads true. Example: DocGenType
        /// AcroForm with Flags 0 reads true; any other type with the bit unset reads false.
        /// </summary>
        public bool IsCompileTemplate
        {
            get
            {
                bool isCompileTemplate = false;

                if (DocGenType == (long)DocumentGenerationTypes.AcroForm)
                {
                    isCompileTemplate = true;
                }
                else
                {
                    isCompileTemplate = FlagUtility.IsFlagSet(Flags, AgendaDocument.CompileTemplate);
                }

                return isCompileTemplate;
            }
            set { Flags = FlagUtility.SetFlag(Flags, AgendaDocument.CompileTemplate, value); }
        }
        #endregion

        #region ~ Methods ~
        /// <summary>
        /// Gets the document generation template with the given id.
        /// </summary>
        /// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
        /// <param name="templateId">The document generation template id</param>
        /// <returns>The document generation template associated with the given id.</returns>
        public static MeetingDocumentTemplate GetDocumentGenerationTemplate(Session session, long templateId)
        {
            // A new data-access object is created around the caller's session on each call.
            MinutesDataAccess access = new MinutesDataAccess(session);

            return access.GetDocumentGenerationTemplate(templateId);
        }
        #endregion
    }
}
