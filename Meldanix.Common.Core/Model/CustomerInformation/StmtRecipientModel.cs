/*
 * Holds a recipient record: the recipient name and greeting name, three address lines, an e-mail
 * address with two copy addresses, a fax number with one copy number, and a PDFPassword. It also
 * holds delivery priority and time frame, a copy count, DistributionFlags, InUse, the Institution,
 * StatementNum, RecipientNum and StmtDelivInfoNum numbers, and the LastDistDate and LastUpdate
 * times. Every property reads and writes the key equal to its own name. CombinedRecipientModel
 * pairs one of these with a RecipientXDistModel. DocDistributionHistoryModel repeats the address,
 * e-mail, fax and PDFPassword keys but has no FaxNumCc1.
 */
namespace Meldanix.Common.Core.Model.CustomerInformation
{
    public class StmtRecipientModel : ModelBase
    {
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
        /// DeliveryPriority and DeliveryTimeFrame are plain longs, and this class enforces no enum
        /// or range on them.
        /// </summary>
        public long DeliveryPriority
        {
            get { return GetValue<long>("DeliveryPriority"); }
            set { SetValue("DeliveryPriority", value); }
        }
        public long DeliveryTimeFrame
        {
            get { return GetValue<long>("DeliveryTimeFrame"); }
            set { SetValue("DeliveryTimeFrame", value); }
        }
        public long DistributionFlags
        {
            get { return GetValue<long>("DistributionFlags"); }
            set { SetValue("DistributionFlags", value); }
        }
        /// <summary>
        /// Email, EmailCc1 and EmailCc2 are three separate strings, and nothing here checks their
        /// format or keeps them distinct.
        /// </summary>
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
        /// <summary>
        /// There is one fax copy field, FaxNumCc1, against two e-mail copy fields.
        /// </summary>
        public string FaxNum
        {
            get { return GetValue<string>("FaxNum"); }
            set { SetValue("FaxNum", value); }
        }
        public string FaxNumCc1
        {
            get { return GetValue<string>("FaxNumCc1"); }
            set { SetValue("FaxNumCc1", value); }
        }
        public string GreetingName
        {
            get { return GetValue<string>("GreetingName"); }
            set { SetValue("GreetingName", value); }
        }
        public string IDKeywords
        {
            get { return GetValue<string>("IDKeywords"); }
            set { SetValue("IDKeywords", value); }
        }
        /// <summary>
        /// InUse is a stored flag, and no property here sets it from the other values.
        /// </summary>
        public bool InUse
        {
            get { return GetValue<bool>("InUse"); }
            set { SetValue("InUse", value); }
        }
        public long Institution
        {
            get { return GetValue<long>("Institution"); }
            set { SetValue("Institution", value); }
        }
        /// <summary>
        /// LastDistDate and LastUpdate are separate DateTime keys, so setting one leaves the other
        /// as it was.
        /// </summary>
        public System.DateTime LastDistDate
        {
            get { return GetValue<System.DateTime>("LastDistDate"); }
            set { SetValue("LastDistDate", value); }
        }
        public System.DateTime LastUpdate
        {
            get { return GetValue<System.DateTime>("LastUpdate"); }
            set { SetValue("LastUpdate", value); }
        }
        public long NumberCopies
        {
            get { return GetValue<long>("NumberCopies"); }
            set { SetValue("NumberCopies", value); }
        }
        public string PDFPassword
        {
            get { return GetValue<string>("PDFPassword"); }
            set { SetValue("PDFPassword", value); }
        }
        public string RecipientName
        {
            get { return GetValue<string>("RecipientName"); }
            set { SetValue("RecipientName", value); }
        }
        public long RecipientNum
        {
            get { return GetValue<long>("RecipientNum"); }
            set { SetValue("RecipientNum", value); }
        }
        public long StatementNum
        {
            get { return GetValue<long>("StatementNum"); }
            set { SetValue("StatementNum", value); }
        }
        public long StmtDelivInfoNum
        {
            get { return GetValue<long>("StmtDelivInfoNum"); }
            set { SetValue("StmtDelivInfoNum", value); }
        }
        public StmtRecipientModel()
        {
        }
        /// <summary>
        /// Wraps an existing element. CombinedRecipientModel's StmtRecipient getter builds a new
        /// instance this way on every read of that property.
        /// </summary>
        public StmtRecipientModel(Meldanix.Types.Element recipient)
            : base(recipient)
        {
        }
    }
}
