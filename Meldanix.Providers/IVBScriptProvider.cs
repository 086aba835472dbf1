namespace Meldanix.Providers
{
    public interface IVBScriptProvider
    {
        /// <summary>
        /// Loads a script by id from the named data source.
        /// </summary>
        IVBScript GetVBScript(string dataSourceName, long id);
    }
}
