namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// How many pages a rendition has and which of them are blank.
    /// </summary>
    public class PagesMetaDataModel : ModelBase
    {
        public PagesMetaDataModel()
        {
        }
        public PagesMetaDataModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long PageCount
        {
            get { return GetValue<long>("PageCount"); }
            set { SetValue("PageCount", value); }
        }
        public System.Collections.Generic.HashSet<long> BlankPageIDs
        {
            get { return GetValue<System.Collections.Generic.HashSet<long>>("BlankPageIDs"); }
            set { SetValue("BlankPageIDs", value); }
        }
    }
}
