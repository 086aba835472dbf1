using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers
{
    /// <summary>
    /// Lets a definition say how a value is encrypted, so it can be read with the matching
    /// encryption type.
    /// </summary>
    public interface IEncryptedValue
    {
        /// <summary>
        /// The context containing the column that defines how this value is encrypted.
        /// </summary>
        CryptoContext Context { get; }

        /// <summary>
        /// The column that contains the encryption type for this value.
        /// </summary>
        DatabaseColumn TypeColumn { get; }
    }
}
