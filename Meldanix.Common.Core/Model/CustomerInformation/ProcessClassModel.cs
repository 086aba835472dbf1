/*
 * Holds a process class record: ID, Name and ExternalClassName, an Institution number and a
 * SiteCode, DistributionFlags, and the numbers DistProcessNum, StatementNum, StmtDelivInfoNum and
 * StmtFormatNum. Several of these keys share names with fields on RecipientXDistModel and
 * StmtRecipientModel.
 */
namespace Meldanix.Common.Core.Model.CustomerInformation
{
    public class ProcessClassModel : ModelBase
    {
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
        /// ExternalClassName is a separate string from Name, and neither is derived from the other.
        /// </summary>
        public string ExternalClassName
        {
            get { return GetValue<string>("ExternalClassName"); }
            set { SetValue("ExternalClassName", value); }
        }
        public long ID
        {
            get { return GetValue<long>("ID"); }
            set { SetValue("ID", value); }
        }
        /// <summary>
        /// Institution is a long number here, as it is on StmtRecipientModel, not a name.
        /// </summary>
        public long Institution
        {
            get { return GetValue<long>("Institution"); }
            set { SetValue("Institution", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public string SiteCode
        {
            get { return GetValue<string>("SiteCode"); }
            set { SetValue("SiteCode", value); }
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
        public long StmtFormatNum
        {
            get { return GetValue<long>("StmtFormatNum"); }
            set { SetValue("StmtFormatNum", value); }
        }
        /// <summary>
        /// Two constructors let a model be built empty or over an element that was received.
        /// </summary>
        public ProcessClassModel()
        {
        }
        public ProcessClassModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
