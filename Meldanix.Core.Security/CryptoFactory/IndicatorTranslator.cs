using System.Collections.Generic;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Translates between the algorithm indicator a context stores (a member of its own enum) and
    /// the cryptographic object type it stands for.
    /// </summary>
    internal abstract class IndicatorTranslator
    {
        /// <summary>
        /// Name of the indicator enum, used in messages.
        /// </summary>
        public abstract string EnumName { get; }

        public abstract CryptoObjectType XLatIndicatorToAlg(long indicator);

        public abstract long XLatAlgToIndicator(CryptoObjectType algorithm);

        /// <summary>
        /// The algorithms the indicator enum can name, in the enum's order.
        /// </summary>
        public abstract List<SupportedAlgorithm> GetAlgorithms();
    }
}
