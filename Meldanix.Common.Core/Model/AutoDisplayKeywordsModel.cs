namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// The keywords the viewer shows automatically with a document, and where the document type
    /// places them.
    /// </summary>
    public class AutoDisplayKeywordsModel : ModelBase
    {
        public AutoDisplayKeywordsModel()
        {
        }
        public AutoDisplayKeywordsModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public AutoDisplayKeywordsModel(Meldanix.Common.Core.ModelListBase<AutoDisplayKeywordModel> keywords, AutoDisplayKeywordLocation location)
        {
            Keywords = keywords;
            Location = location;
        }
        /// <summary>
        /// The keywords of the element list held under "Keywords"; empty when there is none.
        /// </summary>
        public Meldanix.Common.Core.ModelListBase<AutoDisplayKeywordModel> Keywords
        {
            get { return new Meldanix.Common.Core.ModelListBase<AutoDisplayKeywordModel>(GetValue<Meldanix.Types.ElementList>("Keywords")); }
            set { SetValue("Keywords", value == null ? null : value.BackingElementList); }
        }
        public AutoDisplayKeywordLocation Location
        {
            get { return (AutoDisplayKeywordLocation)GetValue<long>("Location"); }
            set { SetValue("Location", (long)value); }
        }
    }
}
