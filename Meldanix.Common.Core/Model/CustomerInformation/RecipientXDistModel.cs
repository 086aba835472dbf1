/*
 * Holds RecipientNum and CustomerID together with DistProcessNum, ProcessClassNum,
 * StmtDelivInfoNum and SiteCode, plus NumberCopies, Accounts, DistributionFlags and IDKeywords.
 * CombinedRecipientModel keeps one of these beside a StmtRecipientModel, each in its own element.
 */
namespace Meldanix.Common.Core.Model.CustomerInformation
{
    public class RecipientXDistModel : ModelBase
    {
        /// <summary>
        /// Accounts is a single long value, not a collection.
        /// </summary>
        public long Accounts
        {
            get { return GetValue<long>("Accounts"); }
            set { SetValue("Accounts", value); }
        }
        public string CustomerID
        {
            get { return GetValue<string>("CustomerID"); }
            set { SetValue("CustomerID", value); }
        }
        public long DistProcessNum
        {
            get { return GetValue<long>("DistProcessNum"); }
            set { SetValue("DistProcessNum", value); }
        }
        public long DistributionFlags
        {
            get { return GetValue<long>("DistributionFlags"); }
            set { SetValue("DistributionFlags", value); }
        }
        /// <summary>
        /// IDKeywords is one string here, as it is on StmtRecipientModel, and this model does not
        /// split it.
        /// </summary>
        public string IDKeywords
        {
            get { return GetValue<string>("IDKeywords"); }
            set { SetValue("IDKeywords", value); }
        }
        public long NumberCopies
        {
            get { return GetValue<long>("NumberCopies"); }
            set { SetValue("NumberCopies", value); }
        }
        public long ProcessClassNum
        {
            get { return GetValue<long>("ProcessClassNum"); }
            set { SetValue("ProcessClassNum", value); }
        }
        public long RecipientNum
        {
            get { return GetValue<long>("RecipientNum"); }
            set { SetValue("RecipientNum", value); }
        }
        public string SiteCode
        {
            get { return GetValue<string>("SiteCode"); }
            set { SetValue("SiteCode", value); }
        }
        public long StmtDelivInfoNum
        {
            get { return GetValue<long>("StmtDelivInfoNum"); }
            set { SetValue("StmtDelivInfoNum", value); }
        }
        public RecipientXDistModel()
        {
        }
        /// <summary>
        /// Wraps an existing element. CombinedRecipientModel's getter calls this constructor with
        /// the element stored under its RecipientXDist key, so it builds a new wrapper on each
        /// read.
        /// </summary>
        public RecipientXDistModel(Meldanix.Types.Element recipientXDist)
            : base(recipientXDist)
        {
        }
    }
}
