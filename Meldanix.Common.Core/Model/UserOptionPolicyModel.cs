namespace Meldanix.Common.Core.Model
{
    public class UserOptionPolicyModel
    {
        public System.DateTime BackingElement { get; set; }
        public string Description { get; set; }
        public long Flags { get; set; }
        public object Id { get; set; }
        public string Name { get; set; }
        public long Priority { get; set; }
        public Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Model.PolicyOptionModel> UserOptions { get; set; }
        public UserOptionPolicyModel()
        {
        }
        public UserOptionPolicyModel(Meldanix.Types.Element e)
        {
        }
    }
}
