namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a form instance is stored as: a document (by its item number) or an entity item (by
    /// its object number and item type).
    /// </summary>
    public class FormInstanceData
    {
        public DataSourceType DataSourceType { get; set; }
        /// <summary>The document of an instance stored as a document.</summary>
        public long ItemNum { get; set; }
        /// <summary>The entity item of an entity-backed instance.</summary>
        public long ObjectNum { get; set; }
        public long ItemTypeNum { get; set; }

        /// <summary>The data that finds the form instance stored as the given document.</summary>
        public static FormInstanceData GetDocumentInstanceData(long documentID)
        {
            return new FormInstanceData { DataSourceType = DataSourceType.LocalForm, ItemNum = documentID };
        }
    }
}
