using Meldanix.Common.Core;
using System.Text;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// System properties used by platter management.
    /// </summary>
    public interface ISystemPropertiesPM
    {
        /// <summary>
        /// Maximum allowed length of a relative file path.
        /// </summary>
        long LongRelativeFilePathLength { get; }

        bool Use64BitNumbers { get; }

        bool PlatMgmtLogDeletes { get; }

        bool PlatMgmtReadOnlyIdFile { get; }

        /// <summary>
        /// True to use unicode by default, false to use native encoding by default.
        /// </summary>
        bool UseUnicode { get; }

        /// <summary>
        /// The text encoding to use for ID files.
        /// </summary>
        Encoding IDFileEncoding { get; }
        /// <summary>
        /// The text encoding the application should use, if no other encoding can be determined
        /// </summary>
        Encoding DefaultTextEncoding { get; }

        EncryptionSuite CryptoConfigEncryptionSuite { get; }

        string DiskIdName { get; }

        string InstallId { get; }

        /// <summary>
        /// This value is secret key material, so it must never be logged.
        /// </summary>
        string KeywordEncryptionKey { get; }

        bool UseDistributionService { get; }
        bool UseRealName { get; }
    }
}
