/*
 * Holds one signature placement as stored values: a page id, four edge coordinates and a units
 * value.
 */
namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// Where on a page a signature of a signature definition is placed.
    /// </summary>
    public class SignatureLocationModel : ModelBase
    {
        public SignatureLocationModel()
        {
        }
        public SignatureLocationModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long PageID
        {
            get { return GetValue<long>("PageID"); }
            set { SetValue("PageID", value); }
        }
        /// <summary>
        /// The four edges are separate doubles. Nothing here checks that top and bottom, or left
        /// and right, are in any order. RegionUnits is stored beside them as a raw long, and no
        /// conversion is applied here.
        /// </summary>
        public double SignatureTop
        {
            get { return GetValue<double>("SignatureTop"); }
            set { SetValue("SignatureTop", value); }
        }
        public double SignatureBottom
        {
            get { return GetValue<double>("SignatureBottom"); }
            set { SetValue("SignatureBottom", value); }
        }
        public double SignatureLeft
        {
            get { return GetValue<double>("SignatureLeft"); }
            set { SetValue("SignatureLeft", value); }
        }
        public double SignatureRight
        {
            get { return GetValue<double>("SignatureRight"); }
            set { SetValue("SignatureRight", value); }
        }
        public long RegionUnits
        {
            get { return GetValue<long>("RegionUnits"); }
            set { SetValue("RegionUnits", value); }
        }
    }
}
