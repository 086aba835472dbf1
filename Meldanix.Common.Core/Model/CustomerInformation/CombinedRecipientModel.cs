namespace Meldanix.Common.Core.Model.CustomerInformation
{
    /// <summary>
    /// A statement recipient together with one of its distribution links, each kept as its own
    /// element.
    /// </summary>
    public class CombinedRecipientModel : ModelBase
    {
        public CombinedRecipientModel()
        {
        }
        public CombinedRecipientModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public StmtRecipientModel StmtRecipient
        {
            get { return new StmtRecipientModel(GetValue<Meldanix.Types.Element>("StmtRecipient")); }
            set { SetValue("StmtRecipient", value == null ? null : value.BackingElement); }
        }
        public RecipientXDistModel RecipientXDist
        {
            get { return new RecipientXDistModel(GetValue<Meldanix.Types.Element>("RecipientXDist")); }
            set { SetValue("RecipientXDist", value == null ? null : value.BackingElement); }
        }
    }
}
