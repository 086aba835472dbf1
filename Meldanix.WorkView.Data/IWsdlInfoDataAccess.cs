namespace Meldanix.WorkView.Data
{
    ///<summary> Provides methods for reading WSDL configuration information. </summary>
    public interface IWsdlInfoDataAccess
    {
        /// <summary>
        /// Looks up one configuration by its own identifier.
        /// </summary>
        IWsdlInfo FromID(string dataSourceName, long wsdlConfigID);

        /// <summary>
        /// The object type is passed as a long here, not as the ObjectType enum used elsewhere.
        /// </summary>
        IWsdlInfo FromObjectTypeAndID(string dataSourceName, long objectType, long objectID);

        ICoreObjectList<IWsdlInfo> GetWsdlInfos(string dataSourceName);
    }
}
