namespace Meldanix.Common.Core.Model
{
    public class PolicyOptionModel
    {
        public string CharOption { get; set; }
        public object DataType { get; set; }
        public System.DateTime DateOption { get; set; }
        public string Description { get; set; }
        public long Flags { get; set; }
        public long IntOption { get; set; }
        public bool IsConfigured { get; set; }
        public string Name { get; set; }
        public object PolicyId { get; set; }
        public string PolicyName { get; set; }
        public object Properties { get; set; }
    }
}
