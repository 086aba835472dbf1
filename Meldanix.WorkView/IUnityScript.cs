namespace Meldanix.WorkView
{
    using FenteLor;

    /// <summary>wvAPI fundamental IUnityScript</summary> 
    public interface IUnityScript : ICoreObjectIndexedById, IDataObjectContainer<rmunityscript>
    {
        /// <summary>
        /// Unity script fundamental, bound to an object and its project.
        /// </summary>
        UnityScriptType ScriptType { get; }
        string Name { get; } 
        ObjectType ObjectType { get; }
        long ObjectKey { get; }
        long ProjectID { get; }                                                                                
        /// <summary>
        /// Status of the script.
        /// </summary>
        WVUnityScriptStatus Status { get; }

        /// <summary>Returns the Operation ID of the fundamental for a data source; otherwise returns -1.</summary>
        /// <returns>The operation ID of the fundamental for a data source, if not found, -1</returns>
        long GetUnityOperationID(string dataSourceName);
    }
}
