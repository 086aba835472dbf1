namespace Meldanix.Common.Core.Model
{
    public class UserOptionModel : ModelBase
    {
        public object Properties
        {
            get { return GetValue<object>("Properties"); }
            set { SetValue("Properties", value); }
        }
        public object Name
        {
            get { return GetValue<object>("Name"); }
            set { SetValue("Name", value); }
        }
        public string CharOption
        {
            get { return GetValue<string>("CharOption"); }
            set { SetValue("CharOption", value); }
        }
        public System.DateTime DateOption
        {
            get { return GetValue<System.DateTime>("DateOption"); }
            set { SetValue("DateOption", value); }
        }
        public long IntOption
        {
            get { return GetValue<long>("IntOption"); }
            set { SetValue("IntOption", value); }
        }
        public bool IsDefault
        {
            get { return GetValue<bool>("IsDefault"); }
            set { SetValue("IsDefault", value); }
        }
        public bool IsFromPolicy
        {
            get { return GetValue<bool>("IsFromPolicy"); }
            set { SetValue("IsFromPolicy", value); }
        }
    }
}
