namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// One notice shown as a login banner: the notification's number, its localized text and the
    /// date it starts.
    /// </summary>
    public class LoginBannerItemModel : ModelBase
    {
        public LoginBannerItemModel()
        {
        }
        public LoginBannerItemModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        public string Text
        {
            get { return GetValue<string>("Text"); }
            set { SetValue("Text", value); }
        }
        public System.DateTime StartDate
        {
            get { return GetValue<System.DateTime>("StartDate"); }
            set { SetValue("StartDate", value); }
        }
    }
}
