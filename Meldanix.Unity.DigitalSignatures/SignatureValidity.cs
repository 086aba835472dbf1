namespace Meldanix.Unity.DigitalSignatures
{
    //*** BEGIN GENERATED CODE - ENUMS ***

    public enum SignatureValidity : long
    {
        /// <summary>
        /// NoSignature
        /// </summary>
        NoSignature = 0,

        /// <summary>
        /// Invalid
        /// </summary>
        Invalid = 1,

        /// <summary>
        /// Valid
        /// </summary>
        Valid = 2,
    }
    //*** END GENERATED CODE - ENUMS ***
}
