/*
 * Holds an AutoPubSiteNum number and a SiteCode string. The constructor that takes an element
 * wraps existing data, and the parameterless one builds a new model.
 */
namespace Meldanix.Common.Core.Model.CpiSystemPreferences
{
    public class AutoPubSiteModel : ModelBase
    {
        public AutoPubSiteModel()
        {
        }
        public long AutoPubSiteNum
        {
            get { return GetValue<long>("AutoPubSiteNum"); }
            set { SetValue("AutoPubSiteNum", value); }
        }
        public string SiteCode
        {
            get { return GetValue<string>("SiteCode"); }
            set { SetValue("SiteCode", value); }
        }
        public AutoPubSiteModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
