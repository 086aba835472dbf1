namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// A document in the trash can, as listed by TrashCan.GetDeletedDocumentsForUser.
    /// </summary>
    public class TrashCanDocumentModel : ModelBase
    {
        public long DocumentID
        {
            get { return GetValue<long>("DocumentID"); }
            set { SetValue("DocumentID", value); }
        }
        public string DocumentName
        {
            get { return GetValue<string>("DocumentName"); }
            set { SetValue("DocumentName", value); }
        }
        /// <summary>
        /// When the document was deleted, in epoch form (Utility.DateTimeToEpoch).
        /// </summary>
        public long DateDeleted
        {
            get { return GetValue<long>("DateDeleted"); }
            set { SetValue("DateDeleted", value); }
        }
    }
}
