namespace Meldanix.Common.Core.Model.Canvas
{
    public class PagesMetaData : ModelBase
    {
        public PagesMetaData()
        {
        }
        public PagesMetaData(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
