/*
 * Pairs a StmtDelivInfoNum number with its StmtDelivInfoName. StmtRecipientModel,
 * RecipientXDistModel and ProcessClassModel also each hold a field under the same StmtDelivInfoNum
 * key.
 */
namespace Meldanix.Common.Core.Model.CpiSystemPreferences
{
    public class StmtDeliveryInfoModel : ModelBase
    {
        public StmtDeliveryInfoModel()
        {
        }
        public string StmtDelivInfoName
        {
            get { return GetValue<string>("StmtDelivInfoName"); }
            set { SetValue("StmtDelivInfoName", value); }
        }
        public long StmtDelivInfoNum
        {
            get { return GetValue<long>("StmtDelivInfoNum"); }
            set { SetValue("StmtDelivInfoNum", value); }
        }
        public StmtDeliveryInfoModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
