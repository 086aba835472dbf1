using Meldanix.Common.Core;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// The configuration of all cryptographic features of the system
    /// </summary>
    public class CryptoConfig
    {
        public InauguralOnBaseVersion CompatibilityVersion { get; set; }
        public EncryptionSuite EncryptionSuite { get; set; }
        public long Flags { get; set; }

        public bool DynamicKeyEncryptionEnabled
        {
            // Dynamic key encryption counts only from compatibility version 23 on, whatever the
            // flag says.
            get { return (long)CompatibilityVersion >= 23L && Common.FlagUtility.IsFlagSet(Flags, CryptoConfigurationFlags.DynamicKeyEncryptionEnabled); }
            // The setter passes Flags by value, so the result of SetFlag is stored back into
            // Flags.
            set { Flags = Common.FlagUtility.SetFlag(Flags, CryptoConfigurationFlags.DynamicKeyEncryptionEnabled, value); }
        }
        public bool DynamicKeyDecryptionEnabled
        {
            // Decryption counts as enabled whenever encryption is, so keys can always be read back
            // for anything written with them.
            get { return DynamicKeyEncryptionEnabled || Common.FlagUtility.IsFlagSet<CryptoConfigurationFlags>(Flags, CryptoConfigurationFlags.DynamicKeyDecryptionEnabled); }
            set { Flags = Common.FlagUtility.SetFlag(Flags, CryptoConfigurationFlags.DynamicKeyDecryptionEnabled, value); }
        }
    }

    /// <summary>
    /// A class that holds the environment of the crypto library, including the
    /// configuration, loaded key, and any other items.  CryptoEnvironment is not
    /// thread-safe, please store only one copy per thread as is done in the CryptoFactory.
    /// </summary>
    public class CryptoEnvironment
    {
        /// <summary>
        /// Retrieve the cached crypto configuration: compatibility version and encryption suite
        /// </summary>
        internal CryptoConfig CryptoConfig { get; private set; }

        /// <summary>
        /// The environment is visible through this slot only while Initialize runs, so code called
        /// during setup reaches this instance instead of asking the data layer.
        /// </summary>
        static ThreadLocal<CryptoEnvironment> _tls = new ThreadLocal<CryptoEnvironment>();

        /// <summary>
        /// A list of algorithms that are supported in this environment.
        /// </summary>
        internal ImmutableSortedSet<CryptoObjectType> AllowedAlgorithms { get; private set; } = null;

        /// <summary>
        /// Retrieve the crypto environment: the thread-local instance while one is
        /// being created, otherwise the one supplied by the data access layer.
        /// </summary>
        internal static CryptoEnvironment GetEnvironment(Data.ICryptoDataAccess cryptoDataAccess)
        {
            CryptoEnvironment pce = null;
            if (_tls.Value != null)
            {
                pce = _tls.Value;
            }
            else
                pce = cryptoDataAccess.GetEnvironment();

            return pce;
        }

        /// <summary>
        /// The key cache
        /// </summary>
        internal KeyCache KeyCache { get; } = new KeyCache();

        /// <summary>
        /// Attempts to create a crytography environment with a thread-local instance of this class.
        /// </summary>
        /// <returns></returns>
        public static CryptoEnvironment CreateEnvironment(Data.ICryptoDataAccess cryptoDataAccess)
        {
            CryptoEnvironment pce = null;
            try
            {
                pce = new CryptoEnvironment();
                _tls.Value = pce;
                pce.Initialize(cryptoDataAccess);
            }
            finally
            {
                // The slot is always cleared, even if Initialize throws, so later lookups on this
                // thread go to the data layer.
                _tls.Value = null;
            }

            return pce;
        }

        /// <summary>
        /// Constructs the crytographic environment.  This instance is only referenced
        /// by a thread-local instance created in CreateEnvironment().
        /// </summary>
        private CryptoEnvironment()
        {
            // Nothing to do here.
        }

        /// <summary>
        /// Intializes the crytography environment creating the key manager instance
        /// and initializing it.
        /// </summary>
        void Initialize(Data.ICryptoDataAccess cryptoDataAccess)
        {
			// Get basic crypto config
            Logger.ILogger.LogInformation("Cryptography environment intialization started.");
            CryptoConfig config = cryptoDataAccess.GetCryptConfigTable();
            if (config == null)
            {
                throw new InvalidConfigurationException(string.Format("Unable to obtain cryptography configuration singleton from datasource '{0}'.", cryptoDataAccess.Name));
            }
            CryptoConfig = config;

			// Set up allowed crypto stuff
            Logger.ILogger.LogInformation("Creating cryptography environment object using cryptography suite {0}, compatibility version {1}.", CryptoConfig.EncryptionSuite.ToString(), CryptoConfig.CompatibilityVersion.ToString());
            // The allowed algorithms depend on the dynamic key setting, so they are computed again
            // below if key management fails.
            AllowedAlgorithms = Crypto.AlgorithmDictionary.GetSuiteSupportedAlgorithms(CryptoConfig.EncryptionSuite, CryptoConfig.DynamicKeyEncryptionEnabled).ToImmutableSortedSet();

            // Check if dynamic key management is enabled.  
            if (CryptoConfig.DynamicKeyEncryptionEnabled || CryptoConfig.DynamicKeyDecryptionEnabled)
            {
                CryptoKeyManager keyMgr = new CryptoKeyManager(this.KeyCache);
                if (keyMgr.CheckConfiguration(cryptoDataAccess))
                {
                    Logger.ILogger.LogInformation("Key manager initialization completed successfully.");
                }
                else
                {
                    Logger.ILogger.LogError("Key manager initialization failed.  Disallowing algorithms that require a dynamic key.");
                    
                    // If the initialization determines we can't do full DKE, we'll disable it automatically.  This just ensures the flag values are kept in a valid state. 
                    if (CryptoConfig.DynamicKeyEncryptionEnabled)
                    {
                        AllowedAlgorithms = Crypto.AlgorithmDictionary.GetSuiteSupportedAlgorithms(CryptoConfig.EncryptionSuite, false).ToImmutableSortedSet();
                    }
                    // Both switches are turned off together so that the decryption switch never
                    // stays on without encryption after a failed check.
                    CryptoConfig.DynamicKeyEncryptionEnabled = false;
                    CryptoConfig.DynamicKeyDecryptionEnabled = false;
                }
            }
            Logger.ILogger.LogInformation("Cryptography environment intialization completed.");
        }
    }
}
