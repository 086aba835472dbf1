/*
 * Groups a save request's ids, its comment and three nested save states in one backing element.
 * Each nested state is a model wrapped around its own stored element: markups, signatures and page
 * transforms.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// What a viewer asks to save on a document: its markups, signatures and page transforms, and the revision comment.
    /// </summary>
    public class SaveStateModel : ModelBase
    {
        public SaveStateModel()
        {
        }
        public SaveStateModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        /// <summary>
        /// DocumentId, RevisionId and RenditionId are separate stored longs; nothing here checks
        /// that they refer to the same document.
        /// </summary>
        public long DocumentId
        {
            get { return GetValue<long>("DocumentId"); }
            set { SetValue("DocumentId", value); }
        }
        public long RevisionId
        {
            get { return GetValue<long>("RevisionId"); }
            set { SetValue("RevisionId", value); }
        }
        public long RenditionId
        {
            get { return GetValue<long>("RenditionId"); }
            set { SetValue("RenditionId", value); }
        }
        public string RevisionComments
        {
            get { return GetValue<string>("RevisionComments"); }
            set { SetValue("RevisionComments", value); }
        }
        /// <summary>
        /// Each of the three nested getters builds a new wrapper around the stored element on every
        /// read. Each setter stores the wrapper's BackingElement, or null when given null.
        /// </summary>
        public MarkupSaveStateModel MarkupsState
        {
            get { return new MarkupSaveStateModel(GetValue<Meldanix.Types.Element>("MarkupsState")); }
            set { SetValue("MarkupsState", value == null ? null : value.BackingElement); }
        }
        public SignatureMarkupsSaveStateModel SignaturesState
        {
            get { return new SignatureMarkupsSaveStateModel(GetValue<Meldanix.Types.Element>("SignaturesState")); }
            set { SetValue("SignaturesState", value == null ? null : value.BackingElement); }
        }
        public PageTransformSaveStateModel PageTransformState
        {
            get { return new PageTransformSaveStateModel(GetValue<Meldanix.Types.Element>("PageTransformState")); }
            set { SetValue("PageTransformState", value == null ? null : value.BackingElement); }
        }
    }
}
