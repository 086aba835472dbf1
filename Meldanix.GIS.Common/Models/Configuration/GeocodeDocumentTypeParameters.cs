using System;
using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// A query for the geocoded documents of one document type: the geometry or document ids to
    /// look in, date and where-clause limits, paging, and what to return.
    /// </summary>
    public class GeocodeDocumentTypeParameters
    {
        public GeocodeDocumentTypeParameters()
        {
            DocumentIdList = new List<long>();
            DocumentIdExlusions = new List<long>();
            EsriOutWKID = 4326;
        }

        public long DocumentTypeId { get; set; }

        /// <summary>
        /// The query geometry as Esri JSON; empty for no geometry.
        /// </summary>
        public string EsriGeometryJSON { get; set; }

        /// <summary>
        /// The well-known id of the spatial reference coordinates are returned in.
        /// </summary>
        public long EsriOutWKID { get; set; }

        public List<long> DocumentIdList { get; set; }

        public List<long> DocumentIdExlusions { get; set; }

        public DateTime? FromDate { get; set; }

        public DateTime? ToDate { get; set; }

        public string WhereClause { get; set; }

        public long MaxResults { get; set; }

        public long RecordOffset { get; set; }

        public long RecordCount { get; set; }

        public bool IsGetCountOnly { get; set; }

        public bool IsIncludeKeywords { get; set; }

        public bool IsReturnGeometry { get; set; }

        public bool IsReturnIdsOnly { get; set; }
    }
}
