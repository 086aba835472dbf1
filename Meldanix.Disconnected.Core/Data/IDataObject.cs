using Meldanix.Data;

namespace Meldanix.Disconnected.Core.Data
{
    /// <summary>
    /// Represents a disconnected object that can be loaded from a server source (SQL, Web, etc).
    /// </summary>
    public interface IDataObject
    {
        /// <summary>
        /// Loads the properties of this object with the data from the data object.
        /// </summary>
        void LoadDataObject(Meldanix.Data.DataObject dataObject);
    }
}
