/*
 * Declares a string lookup by key, with optional format values passed as a params array.
 */
namespace Meldanix.WorkView.CoreAbstractions.Meldanix.Localization
{
    public interface ICoreAbsStrings
    {
        string GetString(
            string key,
            params object[] formatValues);
    }
}
