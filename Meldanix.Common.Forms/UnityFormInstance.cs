namespace Meldanix.Common.Forms
{
    /// <summary>A stored form instance (an ufforminstance row) with the header of the form revision it was saved on.</summary>
    public class UnityFormInstance
    {
        /// <summary>The header (form ID, revision number, settings) of the revision the instance was saved on.</summary>
        public UnityForm Template { get; set; }

        /// <summary>The language the instance was saved in (its ufforminstance row's uflang).</summary>
        public string PersistedLanguage { get; set; }
    }
}
