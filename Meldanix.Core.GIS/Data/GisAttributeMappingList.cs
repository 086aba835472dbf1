/*
 * Holds the attribute mappings of one related item and converts them as a group. It calls each
 * mapping's ConvertCommon in list order with the same session, and an empty list yields an empty
 * result.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data.Legacy;

namespace Meldanix.Core.GIS.Data
{
    using GIS = Meldanix.GIS.Common.Models.FeatureBasedAccess;

    public class GisAttributeMappingList : DataObjectList<GisAttributeMapping>,
        IConvertGISCommon<List<GIS.AttributeMapping>>
    {
        public GisAttributeMappingList() { }

        /// <summary>
        /// Materializes the sequence with ToList before handing it to the base list.
        /// </summary>
        public GisAttributeMappingList(IEnumerable<GisAttributeMapping> enumerator) : base(enumerator.ToList()) { }
        public GisAttributeMappingList(List<GisAttributeMapping> list) : base(list) { }

        /// <summary>Converts an object to a common model</summary>
        /// <param name="session">onbase session</param>
        /// <returns>common model</returns>
        public List<GIS.AttributeMapping> ConvertCommon(Session session)
        {
            List<GIS.AttributeMapping> retList = new List<GIS.AttributeMapping>();
            foreach (GisAttributeMapping map in this)
            {
                retList.Add(map.ConvertCommon(session));
            }

            return retList;
        }
    }
}
