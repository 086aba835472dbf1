namespace Meldanix.Common.Core.Model.Form
{
    public class FormModel : ModelBase
    {
        public string DocTypeGroupName
        {
            get { return GetValue<string>("DocTypeGroupName"); }
            set { SetValue("DocTypeGroupName", value); }
        }
        public long IconId
        {
            get { return GetValue<long>("IconId"); }
            set { SetValue("IconId", value); }
        }
        public object Name
        {
            get { return GetValue<object>("Name"); }
            set { SetValue("Name", value); }
        }
    }
}
