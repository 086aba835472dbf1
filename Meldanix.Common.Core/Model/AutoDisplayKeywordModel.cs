namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// A keyword the viewer shows automatically with a document: its type's name and its value.
    /// </summary>
    public class AutoDisplayKeywordModel : ModelBase
    {
        public AutoDisplayKeywordModel()
        {
        }
        public AutoDisplayKeywordModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public string KeywordName
        {
            get { return GetValue<string>("KeywordName"); }
            set { SetValue("KeywordName", value); }
        }
        public string KeywordValue
        {
            get { return GetValue<string>("KeywordValue"); }
            set { SetValue("KeywordValue", value); }
        }
    }
}
