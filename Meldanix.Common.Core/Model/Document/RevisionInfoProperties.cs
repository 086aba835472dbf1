namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// How many revisions a document has and when the latest was made.
    /// </summary>
    public class RevisionInfoProperties : ModelBase
    {
        public RevisionInfoProperties()
        {
        }
        public RevisionInfoProperties(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long RevisionCount
        {
            get { return GetValue<long>("RevisionCount"); }
            set { SetValue("RevisionCount", value); }
        }
        public System.DateTime LastRevisionDate
        {
            get { return GetValue<System.DateTime>("LastRevisionDate"); }
            set { SetValue("LastRevisionDate", value); }
        }
    }
}
