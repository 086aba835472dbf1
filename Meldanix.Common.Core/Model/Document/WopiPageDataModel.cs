namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// The address at which an online office viewer shows a document, and whether it is read-only there.
    /// </summary>
    public class WopiPageDataModel : ModelBase
    {
        public WopiPageDataModel()
        {
        }
        public WopiPageDataModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public string URI
        {
            get { return GetValue<string>("URI"); }
            set { SetValue("URI", value); }
        }
        public bool IsReadOnly
        {
            get { return GetValue<bool>("IsReadOnly"); }
            set { SetValue("IsReadOnly", value); }
        }
    }
}
