namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// An institution as the Canvas institution services hand it on: its number and name.
    /// </summary>
    public class InstitutionModel : ModelBase
    {
        public InstitutionModel()
        {
        }
        public InstitutionModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
    }
}
