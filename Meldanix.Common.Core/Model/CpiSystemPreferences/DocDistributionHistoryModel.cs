/*
 * Records one distribution entry with three address lines, an e-mail address with two copy
 * addresses, a fax number and a PDFPassword. It also holds the job, item, recipient and
 * delivery-info numbers, a job type, the send date, an attempt count and two flag fields.
 * StmtRecipientModel uses the same key names for the address, e-mail, fax, DistributionFlags and
 * PDFPassword fields. Each property is stored under a key equal to its name.
 */
namespace Meldanix.Common.Core.Model.CpiSystemPreferences
{
    public class DocDistributionHistoryModel : ModelBase
    {
        public DocDistributionHistoryModel()
        {
        }
        public string Address1
        {
            get { return GetValue<string>("Address1"); }
            set { SetValue("Address1", value); }
        }
        public string Address2
        {
            get { return GetValue<string>("Address2"); }
            set { SetValue("Address2", value); }
        }
        public string Address3
        {
            get { return GetValue<string>("Address3"); }
            set { SetValue("Address3", value); }
        }
        /// <summary>
        /// Attempt is a long count kept under its own key and is not derived from DateSent or any
        /// other property.
        /// </summary>
        public long Attempt
        {
            get { return GetValue<long>("Attempt"); }
            set { SetValue("Attempt", value); }
        }
        /// <summary>
        /// DateSent is stored as a System.DateTime rather than as text, unlike the string address
        /// fields.
        /// </summary>
        public System.DateTime DateSent
        {
            get { return GetValue<System.DateTime>("DateSent"); }
            set { SetValue("DateSent", value); }
        }
        public long DeliveryInfoNum
        {
            get { return GetValue<long>("DeliveryInfoNum"); }
            set { SetValue("DeliveryInfoNum", value); }
        }
        public long DistributeJobNum
        {
            get { return GetValue<long>("DistributeJobNum"); }
            set { SetValue("DistributeJobNum", value); }
        }
        /// <summary>
        /// DistributionFlags and the Flags property below are two separate long keys, so setting
        /// one does not change the other.
        /// </summary>
        public long DistributionFlags
        {
            get { return GetValue<long>("DistributionFlags"); }
            set { SetValue("DistributionFlags", value); }
        }
        public string Email
        {
            get { return GetValue<string>("Email"); }
            set { SetValue("Email", value); }
        }
        public string EmailCc1
        {
            get { return GetValue<string>("EmailCc1"); }
            set { SetValue("EmailCc1", value); }
        }
        public string EmailCc2
        {
            get { return GetValue<string>("EmailCc2"); }
            set { SetValue("EmailCc2", value); }
        }
        public string FaxNum
        {
            get { return GetValue<string>("FaxNum"); }
            set { SetValue("FaxNum", value); }
        }
        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
        public long ItemNum
        {
            get { return GetValue<long>("ItemNum"); }
            set { SetValue("ItemNum", value); }
        }
        public long JobNum
        {
            get { return GetValue<long>("JobNum"); }
            set { SetValue("JobNum", value); }
        }
        /// <summary>
        /// JobType is a plain long, not an enum type, so callers compare raw numbers.
        /// </summary>
        public long JobType
        {
            get { return GetValue<long>("JobType"); }
            set { SetValue("JobType", value); }
        }
        public string PDFPassword
        {
            get { return GetValue<string>("PDFPassword"); }
            set { SetValue("PDFPassword", value); }
        }
        public long RecipientNum
        {
            get { return GetValue<long>("RecipientNum"); }
            set { SetValue("RecipientNum", value); }
        }
        /// <summary>
        /// Wraps an existing element so the properties above read the history values it already
        /// holds.
        /// </summary>
        public DocDistributionHistoryModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
