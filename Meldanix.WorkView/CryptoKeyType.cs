namespace Meldanix.WorkView
{
    /// <summary>
    /// Defines the types of encryption keys supported.
    /// </summary>
    public enum CryptoKeyType : long
    {
        /// <summary>
        /// Zero is Unknown, so an unset key type is not mistaken for Class.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Class specific encryption.
        /// </summary>
        Class = 1,

        /// <summary>
        /// WSDL is one cryptographic key for all WSDL functions.
        /// </summary>
        WSDL = 2,

        /// <summary>
        /// Dataset keys are a separate kind from the Class and WSDL keys.
        /// </summary>
        Dataset = 3
    }
}
