namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// A user as a Canvas request names one: the user's number and the institutions the user may
    /// work in.
    /// </summary>
    public class UserModel : ModelBase
    {
        public UserModel()
        {
        }
        public UserModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
        public long UserId
        {
            get { return GetValue<long>("UserId"); }
            set { SetValue("UserId", value); }
        }
        /// <summary>
        /// The institutions of the element list held under "InstitutionsAvailable"; empty when
        /// there is none.
        /// </summary>
        public Meldanix.Common.Core.ModelListBase<InstitutionModel> InstitutionsAvailable
        {
            get { return new Meldanix.Common.Core.ModelListBase<InstitutionModel>(GetValue<Meldanix.Types.ElementList>("InstitutionsAvailable")); }
            set { SetValue("InstitutionsAvailable", value == null ? null : value.BackingElementList); }
        }
    }
}
