/*
 * Builds RequestType objects from request-type cost rows joined to their item-type links, either
 * for one facility or across the whole table. Each method runs its static query and groups the
 * flat rows by roirequesttypenum in a dictionary. Each entry pairs the first cost row seen with a
 * growing list of item type numbers. Every entry then becomes a RequestType added to a
 * RequestTypeList. The two methods differ only in the query they run.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class RequestTypeDataAccess : DataAccessBase
    {
        internal RequestTypeDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// Returns the request types for facilityID, plus those stored with facility number 0,
        /// which the query includes for every facility.
        /// </summary>
        internal RequestTypeList GetRequestTypesByFacility(long facilityID)
        {
            var results = _getRequestTypesByFacility.ExecuteList(NewDataOperation(), facilityID);
            var requestDict = new Dictionary<long, Tuple<roicostbytype, List<long>>>();
            foreach (var data in results)
            {
                var roiRequestTypeDO = data.GetDataObject<roicostbytype>();
                // The first row for a request type number supplies the roicostbytype object, and
                // later rows for that number only add item types. If the same number exists under
                // both facilityID and facility 0, whichever row the query returns first wins.
                if (!requestDict.ContainsKey(roiRequestTypeDO.roirequesttypenum))
                {
                    requestDict.Add(roiRequestTypeDO.roirequesttypenum, new Tuple<roicostbytype, List<long>>(roiRequestTypeDO, new List<long>()));
                }

                var roiRequestTypeXITDO = data.GetDataObject<roirequesttypexit>();
                // Only link rows whose request type number matches the cost row contribute an item
                // type. For example, rows (5, item 10) and (5, item 11) give type 5 the list [10,
                // 11]. A type whose link rows never match keeps an empty list.
                if (roiRequestTypeXITDO.roirequesttypenum == roiRequestTypeDO.roirequesttypenum)
                {
                    requestDict[roiRequestTypeDO.roirequesttypenum].Item2.Add(roiRequestTypeXITDO.itemtypenum);
                }
            }

            var requestList = new RequestTypeList();
            // Each dictionary entry becomes one RequestType, built from the data source name, the
            // kept cost row and its item type numbers.
            requestDict.Action(keyvaluepair =>
                               {
                                    var roiRequestType = new RequestType(this.DataSourceName, keyvaluepair.Value.Item1, keyvaluepair.Value.Item2);
                                    requestList.Add(roiRequestType);
                               }
            );
            return requestList;
        }

        /// <summary>
        /// Applies the same grouping as GetRequestTypesByFacility, but to every row with no
        /// facility filter. Cost rows from different facilities that share a request type number
        /// are merged into one entry.
        /// </summary>
        internal RequestTypeList GetRequestTypes()
        {
            var results = _getRequestTypes.ExecuteList(NewDataOperation());
            var requestDict = new Dictionary<long, Tuple<roicostbytype, List<long>>>();
            foreach (var data in results)
            {
                var roiRequestTypeDO = data.GetDataObject<roicostbytype>();
                // The first row seen for each number supplies the roicostbytype object, and later
                // rows only add item types.
                if (!requestDict.ContainsKey(roiRequestTypeDO.roirequesttypenum))
                {
                    requestDict.Add(roiRequestTypeDO.roirequesttypenum, new Tuple<roicostbytype, List<long>>(roiRequestTypeDO, new List<long>()));
                }

                var roiRequestTypeXITDO = data.GetDataObject<roirequesttypexit>();
                // Only link rows whose request type number matches the cost row add an item type.
                if (roiRequestTypeXITDO.roirequesttypenum == roiRequestTypeDO.roirequesttypenum)
                {
                    requestDict[roiRequestTypeDO.roirequesttypenum].Item2.Add(roiRequestTypeXITDO.itemtypenum);
                }
            }

            var requestList = new RequestTypeList();
            requestDict.Action(keyvaluepair =>
                               {
                                    RequestType roiRequestType = new RequestType(this.DataSourceName, keyvaluepair.Value.Item1, keyvaluepair.Value.Item2);
                                    requestList.Add(roiRequestType);
                               }
            );
            return requestList;
        }

        /// <summary>
        /// The second OR term pulls in rows with FACILITYNUM 0 whatever the parameter is. Rows come
        /// back sorted by request name.
        /// </summary>
        private static IQuery _getRequestTypesByFacility = Select.Columns(roirequesttypexit.Columns.All, roicostbytype.Columns.All)
                                                               .From<roicostbytype>()
                                                               .LeftOuterJoin<roirequesttypexit>()
                                                               .On
                                                               .Column(roicostbytype.Columns.ROIREQUESTTYPENUM)
                                                               .Equals
                                                               .Column(roirequesttypexit.Columns.ROIREQUESTTYPENUM)
                                                               .Where
                                                               .Column(roicostbytype.Columns.FACILITYNUM)
                                                               .Equals
                                                               .Value
                                                               .Or
                                                               .Column(roicostbytype.Columns.FACILITYNUM)
                                                               .Equals
                                                               .ConstantValue(0L)
                                                               .OrderAscendingBy
                                                               .Column(roicostbytype.Columns.ROIREQUESTNAME)
                                                               .EndQuery;

        /// <summary>
        /// Rows are sorted by the link table's SEQNUM rather than by name. That order decides which
        /// cost row is seen first for each request type and the order of its item types.
        /// </summary>
        private static IQuery _getRequestTypes = Select.Columns(roirequesttypexit.Columns.All, roicostbytype.Columns.All)
                                                               .From<roicostbytype>()
                                                               .LeftOuterJoin<roirequesttypexit>()
                                                               .On
                                                               .Column(roicostbytype.Columns.ROIREQUESTTYPENUM)
                                                               .Equals
                                                               .Column(roirequesttypexit.Columns.ROIREQUESTTYPENUM)
                                                               .OrderAscendingBy
                                                               .Column(roirequesttypexit.Columns.SEQNUM)
                                                               .EndQuery;
    }
}
