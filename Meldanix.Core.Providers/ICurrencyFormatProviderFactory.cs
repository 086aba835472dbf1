namespace Meldanix.Core.Providers
{
    /// <summary>
    /// Represents a factory for creating <see cref="ICurrencyFormatProvider"/>s.
    /// </summary>
    public interface ICurrencyFormatProviderFactory
    {
        /// <summary>
        /// Creates a currency format provider for the given data source.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <returns>A new currency format provider.</returns>
        ICurrencyFormatProvider Create(string dataSource);

        /// <summary>
        /// Creates a currency format provider for the given session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>A new currency format provider.</returns>
        ICurrencyFormatProvider Create(Session session);
    }
}
