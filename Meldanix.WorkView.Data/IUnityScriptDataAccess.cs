namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// CRUD access for unity scripts, with lookups by project number.
    /// </summary>
    internal interface IUnityScriptDataAccess
    {
        ICoreObjectList<IUnityScript> GetUnityScripts(string dataSourceName);
        /// <summary>
        /// Attempts to find a unity script and return the name
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="unityProjectNum"></param>
        /// <returns></returns>
        string GetName(string dataSourceName, long unityProjectNum);

        /// <summary>
        /// Attempts to find a unity script and return the named operation id
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="unityProjectNum"></param>
        /// <returns></returns>
        long GetOperationId(string dataSourceName, long unityProjectNum);

        void InsertUnityScript(IUnityScript iUnityScript);
        void UpdateUnityScript(IUnityScript iUnityScript);
        void DeleteUnityScript(IUnityScript iUnityScript);
    }
}
