namespace Meldanix.Common.Core.Repository.Items
{
    /// <summary>
    /// A keyword type held in a repository: its data type, its currency format, and the
    /// conversion between the stored (normalized) form of a value and the form a user sees.
    /// </summary>
    public interface IKeywordTypeRepositoryItem : IRepositoryItem
    {
        KeywordDataType DataType { get; }

        IRepositoryItem CurrencyFormat { get; }

        bool TryGetNormalizedString(IRepositoryItem currencyFormat, string localizedString, out string normalizedString);

        bool TryGetLocalizedString(IRepositoryItem currencyFormat, string normalizedString, out string localizedString);
    }
}
