using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Contains the properties of a single AI form.
    /// </summary>
    public sealed class AIForm : CoreDataObjectContainerDataSourceBased<Schema.zoneocrform>, IDataIndexedById, IDataIndexedByName
    {
        /// <summary>
        /// All forms of a data source are loaded together through this loader, and the filters
        /// below work on that shared list.
        /// </summary>
        private static DatasourceLoader<AIFormList> _datasourceLoader = new DatasourceLoader<AIFormList>(loadDatasource);

        #region ========= UTILITY (STATIC) METHODS ==========

        private static AIFormList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllAIForms();
        }

        public static AIFormList GetAIForms(string datasourceName)
        {
            // Returns the cached list for the data source. Callers share it, so changes made to it
            // affect every other caller.
            return CoreUtility.GetDatasourceCollection<AIFormList>(datasourceName, _datasourceLoader, CacheKey.AIForms);
        }

        public static AIFormList GetAIFormsByDocumentTypeID(string datasourceName, long documentTypeId)
        {
            // Reads the same cached collection under the same key as GetAIForms, so this filter
            // never reloads the forms by itself.
            AIFormList allAIForms = CoreUtility.GetDatasourceCollection<AIFormList>(datasourceName, _datasourceLoader, CacheKey.AIForms);

            // A new list is built so the filtered result can be changed without touching the
            // cached collection. No match gives an empty list.
            AIFormList aiForms = new AIFormList();
            aiForms.AddRange(allAIForms.FindAll(x => x.DocumentTypeID == documentTypeId));

            return aiForms;
        }

        #endregion

        /// <summary>
        /// The ID of the form.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.zoneocrformnum; }
            set { this.dataObject.zoneocrformnum = value; }
        }
        
        /// <summary>
        /// The name of this AI form.
        /// </summary>
        public string Name
        {
            get { return this.dataObject.zoneocrformname; }
            set { this.dataObject.zoneocrformname = value; }
        }
        
        /// <summary>
        /// The ID of the document type to which the form applies.
        /// </summary>
        public long DocumentTypeID
        {
            get { return this.dataObject.itemtypenum; }
            set { this.dataObject.itemtypenum = value; }
        }
        
        /// <summary>
        /// The percentage overall confidence across the documents required to trigger suspect batching.
        /// </summary>
        public long SuspectLevel
        {
            // Stored as a percentage, so the expected range is 0 to 100.
            get { return this.dataObject.suspectlevel; }
            set { this.dataObject.suspectlevel = value; }
        }
        
        /// <summary>
        /// The minimum OCR pages assigned to the OCR CPU.
        /// </summary>
        // [DB Constraint] smallint
        public long MinimumOCRPages
        {
            // The column is a smallint. The minimum page count should not go above
            // MaximumOCRPages.
            get { return this.dataObject.minocrpages; }
            set { this.dataObject.minocrpages = value; }
        }
        
        /// <summary>
        /// Maximum OCR pages for the OCR CPU.
        /// </summary>
        // [DB Constraint] smallint
        public long MaximumOCRPages
        {
            get { return this.dataObject.maxocrpages; }
            set { this.dataObject.maxocrpages = value; }
        }
        
        /// <summary>
        /// The ID of the VB script.
        /// </summary>
        // [DB Constraint] smallint
        public long VBScriptID
        {
            get { return this.dataObject.vbscriptnum; }
            set { this.dataObject.vbscriptnum = value; }
        }
        
        /// <summary>
        /// The note type ID.
        /// </summary>
        public long NoteTypeID
        {
            get { return this.dataObject.notetypenum; }
            set { this.dataObject.notetypenum = value; }
        }
        
        /// <summary>
        /// The sequence of the keyword types.
        /// </summary>
        public string SequenceKeywordTypes
        {
            // Kept as one string. It is stored and returned without any parsing here.
            get { return this.dataObject.seqkeytypes; }
            set { this.dataObject.seqkeytypes = value; }
        }
        
        /// <summary>
        /// The institution ID to which the form applies.
        /// </summary>
        // [DB Constraint] smallint
        public long InstitutionID
        {
            get { return this.dataObject.institution; }
            set { this.dataObject.institution = value; }
        }
        
        /// <summary>
        /// The note text.
        /// </summary>
        public string NoteText
        {
            get { return this.dataObject.notetext; }
            set { this.dataObject.notetext = value; }
        }
        
        /// <summary>
        /// The Global Unique Identifier for this record.
        /// </summary>
        public string FormIdentifierGUID
        {
            get { return this.dataObject.identguid; }
            set { this.dataObject.identguid = value; }
        }
        
        /// <summary>
        /// The template note.
        /// </summary>
        public string TemplateNote
        {
            get { return this.dataObject.templatenote; }
            set { this.dataObject.templatenote = value; }
        }
    }
} //Meldanix.Core
