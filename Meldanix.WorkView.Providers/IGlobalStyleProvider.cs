/*
 * Declares internal access to global styles per data source, either all of them or one chosen by
 * GlobalStyleType.
 */
namespace Meldanix.WorkView.Providers
{
    internal interface IGlobalStyleProvider 
    {
        ICoreObjectList<IGlobalStyle> GetGlobalStyles(string dataSourceName);
        IGlobalStyle GetGlobalStyle(string dataSourceName, GlobalStyleType type);
    }
}
