namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// A batch document as the indexing client lists it: the "doc" element with its ID ("inum"),
    /// shown name ("iname") and page count; the process helper adds the other properties to the
    /// backing element.
    /// </summary>
    public class BatchDocument : ModelBase
    {
        public BatchDocument()
            : base("doc")
        {
        }
        public BatchDocument(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long DocumentId
        {
            get { return GetValue<long>("inum"); }
            set { SetValue("inum", value); }
        }
        public string DocumentName
        {
            get { return GetValue<string>("iname"); }
            set { SetValue("iname", value); }
        }
        public long PageCount
        {
            get { return GetValue<long>("pagecount"); }
            set { SetValue("pagecount", value); }
        }
    }
}
