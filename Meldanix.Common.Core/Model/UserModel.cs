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
        // The lock administration's user list: the user's names, e-mail address, last logon,
        // institution, and whether the account is disabled or must change its password.
        public string UserName
        {
            get { return GetValue<string>("UserName"); }
            set { SetValue("UserName", value); }
        }
        public string RealName
        {
            get { return GetValue<string>("RealName"); }
            set { SetValue("RealName", value); }
        }
        public string Email
        {
            get { return GetValue<string>("Email"); }
            set { SetValue("Email", value); }
        }
        public System.DateTime LastLogon
        {
            get { return GetValue<System.DateTime>("LastLogon"); }
            set { SetValue("LastLogon", value); }
        }
        public long CurrentInstitution
        {
            get { return GetValue<long>("CurrentInstitution"); }
            set { SetValue("CurrentInstitution", value); }
        }
        public string InstitutionString
        {
            get { return GetValue<string>("InstitutionString"); }
            set { SetValue("InstitutionString", value); }
        }
        public bool IsDisabled
        {
            get { return GetValue<bool>("IsDisabled"); }
            set { SetValue("IsDisabled", value); }
        }
        public string IsDisabledString
        {
            get { return GetValue<string>("IsDisabledString"); }
            set { SetValue("IsDisabledString", value); }
        }
        public bool ChangePasswordAtLogin
        {
            get { return GetValue<bool>("ChangePasswordAtLogin"); }
            set { SetValue("ChangePasswordAtLogin", value); }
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
