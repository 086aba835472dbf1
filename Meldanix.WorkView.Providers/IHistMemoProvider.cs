/*
 * Declares one lookup of memo history that takes a history memo ID and the IAttribute.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IHistMemoProvider
    {
        IHistMemo GetDecryptedMemoHistory(string dataSourceName, long histMemoId, IAttribute attribute);
    }
}
