namespace Meldanix.Core.FHIR.Configuration
{
    /// <inheritdoc />
    internal class Translation : ITranslation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Translation"/> class.
        /// </summary>
        /// <param name="fromValue">From Value.</param>
        /// <param name="toValue">To Value.</param>
        public Translation(string fromValue, string toValue)
        {
            // Neither value is checked. Note that a null FromValue makes the TranslationTable
            // constructor throw when it lowercases it.
            FromValue = fromValue;
            ToValue = toValue;
        }

        /// <inheritdoc />
        public string FromValue { get; }

        /// <inheritdoc />
        public string ToValue { get; }
    }
}
