namespace Meldanix.Common.Core.Model
{
    public class PolicyOptionModel : ModelBase
    {
        public string CharOption
        {
            get { return GetValue<string>("CharOption"); }
            set { SetValue("CharOption", value); }
        }
        public object DataType
        {
            get { return GetValue<object>("DataType"); }
            set { SetValue("DataType", value); }
        }
        public System.DateTime DateOption
        {
            get { return GetValue<System.DateTime>("DateOption"); }
            set { SetValue("DateOption", value); }
        }
        public string Description
        {
            get { return GetValue<string>("Description"); }
            set { SetValue("Description", value); }
        }
        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
        public long IntOption
        {
            get { return GetValue<long>("IntOption"); }
            set { SetValue("IntOption", value); }
        }
        public bool IsConfigured
        {
            get { return GetValue<bool>("IsConfigured"); }
            set { SetValue("IsConfigured", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public object PolicyId
        {
            get { return GetValue<object>("PolicyId"); }
            set { SetValue("PolicyId", value); }
        }
        public string PolicyName
        {
            get { return GetValue<string>("PolicyName"); }
            set { SetValue("PolicyName", value); }
        }
        public object Properties
        {
            get { return GetValue<object>("Properties"); }
            set { SetValue("Properties", value); }
        }
    }
}
