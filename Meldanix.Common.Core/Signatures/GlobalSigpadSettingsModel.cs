namespace Meldanix.Common.Core.Signatures
{
    /// <summary>
    /// The data source's signature pad settings as the signature pad service hands them to its
    /// client.
    /// </summary>
    public class GlobalSigpadSettingsModel : ModelBase
    {
        public long SigLineWeight
        {
            get { return GetValue<long>("SigLineWeight"); }
            set { SetValue("SigLineWeight", value); }
        }

        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
    }
}
