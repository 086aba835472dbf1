namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// How the Vital Images viewer link's query string is sent, as the archive's
    /// "Viewer URL Encryption" parameter holds it.
    /// </summary>
    public enum VitalURLEncryptionType : long
    {
        NonEncrypted = 0,
        TripleDES = 1,
    }
}
