using FenteLor;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Handles queries to the Data Source for the GeoAddressesWorkview data.
    /// </summary>
    public interface IGeoAddressWorkviewAttributesDataAccess
    {
        /// <summary>
        /// Get the configured GeoAddress-Workview workview attributes for the class
        /// </summary>
        /// <param name="classId">Id of the workview class</param>
        /// <returns><see cref="GeoAddressWorkviewAttributesList"/> of the class's workview attributes</returns>
        GeoAddressWorkviewAttributesList GetGisWorkviewConfig(long classId);

        /// <summary>
        /// Gets the class's configuration record
        /// </summary>
        /// <param name="classId">The id of the class</param>
        /// <returns><see cref="rmclass"/> record for the class</returns>
        rmclass GetWorkViewClassConfigObject(long classId);

        /// <summary>
        /// Deletes the <see cref="GeoAddressWorkviewAttributes"/> instance from the data source
        /// </summary>
        /// <param name="geoaddwvattributes">The class workview attributes to delete</param>
        /// <returns>A boolean value determining success or not</returns>
        bool Delete(GeoAddressWorkviewAttributes geoaddwvattributes);

        /// <summary>
        /// Inserts a <see cref="GeoAddressWorkviewAttributes"/>
        /// </summary>
        /// <param name="geoaddwvattributes">The workview attributes to insert</param>
        /// <returns>Whether or not the insert was successful</returns>
        bool Insert(GeoAddressWorkviewAttributes geoaddwvattributes);

        /// <summary>
        /// Updates the <see cref="GeoAddressWorkviewAttributes"/>
        /// </summary>
        /// <param name="geoaddwvattributes">The workview attributes to update</param>
        /// <returns>The number of rows that were changed</returns>
        long Update(GeoAddressWorkviewAttributes geoaddwvattributes);
    }
}
