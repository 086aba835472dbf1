/*
 * Declares reading the geo address attributes for a WorkView class as geoaddwvattributes records.
 * It also declares reading that class's rmclass config. Delete and update return a long, and
 * insert returns a bool.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IGeoAddressWorkviewAttributesContext
    {
        IEnumerable<geoaddwvattributes> GetGisWorkviewConfig(long classId);
        rmclass GetWorkViewClassConfigObject(long classId);
        long DeleteGeoAddwvAttributes(geoaddwvattributes geoAddwvAttributes);
        bool InsertGeoAddwvAttributes(geoaddwvattributes geoAddwvAttributes);
        long UpdateGeoAddwvAttributes(geoaddwvattributes geoAddwvAttributes);
    }
}
