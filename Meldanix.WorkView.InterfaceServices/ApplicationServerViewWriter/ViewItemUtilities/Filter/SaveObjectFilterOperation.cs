/*
 * Saves a list of objects edited through a filter and reports each outcome together with a fresh
 * result count. Each SaveObjectOperationObject is saved in turn and gets its own success or error
 * entry in a "d" array, so one failure does not stop the rest. A filter query is then built for
 * the class and object loaded in the constructor, optionally constrained from the request, and
 * counted. The filter's cached query results are marked stale afterwards, and Execute runs the
 * same path with a null request.
 */
using static Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.ViewItemUtilities;
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.WorkView.Providers;
using Meldanix.Logging;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.WorkView.FilterQuery;
using Meldanix.Common.Core.Html;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    class SaveObjectFilterOperation : BatchFilterOperation
    {
        IObject _wvObject;
        List<SaveObjectOperationObject> _sooObjects;
        IClass _wvClass;

        public SaveObjectFilterOperation(Session session, long screenId, string uuid, string filterGUID, long filterId, long viewItemId, long classId, long deleteId, List<SaveObjectOperationObject> sooObjects, string sourceDottedAddress, string linkDottedAddress) :
                base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            _wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classId);

            // The object loaded here from deleteId is the one the count query is built for,
            // through _wvObject.ID below.
            _wvObject = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(_session, _wvClass, deleteId, GetObjectFlags.FullyPopulateAttributes);
            _sooObjects = sooObjects;
            this.OperationType = BatchFilterOperationTypes.SaveObject;
          
        }
        internal override bool Execute()
        {
            // With a null request the saves and the count still run, but the related-object,
            // same-class and JSON-constraint steps are skipped.
            return this.ExecuteWithContext(null);
        }
        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            bool success = true;
            var filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(_session, this.FilterId);
            
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.AppendFormat("\"uuid\":\"{0}\",", this.UUID);

            sb.Append("\"d\":[");
            if (_sooObjects != null)
            {
                foreach (var sooObject in _sooObjects)
                {
                    sb.Append("{");
                    // Each entry repeats the class, object and delete IDs so that each result can
                    // be matched to its object.
                    sb.AppendFormat("\"_cId\":\"{0}\",", sooObject.ClassId);
                    sb.AppendFormat("\"_oId\":\"{0}\",", sooObject.ObjectId);
                    sb.AppendFormat("\"_dId\":\"{0}\",", sooObject.DeleteId);
                    bool errorWhileParsing = false;
                    try
                    {
                        // The text returned by SaveObject is inserted unchanged between the ID
                        // fields and the canceled flag.
                        var temp = sooObject.SaveObject(filter.ViewAttributes, out errorWhileParsing);
                        sb.Append(temp);
                        sb.Append("\"canceled\": false");
                    }
                    catch (Exception e)
                    {
                        ErrorViewerWriter.Write(e);
                        // One failed object sets success to false, which gives the whole response
                        // canceled true, while the remaining objects are still saved.
                        success = false;
                        sb.Append("\"canceled\": true,");
                        // errorWhileParsing is an out argument, so it holds whatever SaveObject
                        // set before throwing. When it is true, the message is prefixed to show
                        // the failure happened while reading the new values.
                        if (errorWhileParsing)
                        {
                            sb.AppendFormat("\"e\":\"Error while getting new values for object: {0}\"", HtmlUtility.EscapeStringForJSON(e.Message));
                        }
                        else
                        {
                            sb.AppendFormat("\"e\":\"{0}\"", HtmlUtility.EscapeStringForJSON(e.Message));
                        }
                    }
                    sb.Append("},");
                }
                // Removes the comma after the last entry. An empty or null list leaves "[" as the
                // last character and produces "d":[].
                if (sb[sb.Length - 1] == ',')
                {
                    sb.Remove(sb.Length - 1, 1);
                }
            }
            sb.Append("],");
            var filterQuery = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(_session, filter, _wvClass.ID, _wvObject.ID, true));
            if (filterQuery != null)
            {
                //Check for Same-Class-Association
                if (request != null)
                {
                    var filterId = request.FilterId;
                    var classId = request.ClassId;
                    var objectId = request.ObjectId;
                    var bindToParent = request.BindToParent;
                    var screenId = request.ScreenId;
                    var filterGuid = request.FilterGuid;
                    var viewItemId = request.ViewItemId;
                    Session session = request.Session;
                    // Same-class mode depends on the data source, the request's source and linked
                    // addresses, and the filter ID. In that mode the related-object constraint
                    // below uses attribute ID 0 instead of the first attribute of the source
                    // address.
                    var runningInSameClassFilterMode = WorkViewUtility.IsSameClassAssociation(session.DataSourceName, request.SourceDottedAddress, request.LinkedDottedAddress, filterId);
                    var sourceDottedAddressAttributeID = 0L;
                    // The attribute ID is looked up only when the source address is set and is not
                    // the placeholder "0"; otherwise it stays 0.
                    if (StringUtils.IsNotNullOrEmpty(request.SourceDottedAddress) && !request.SourceDottedAddress.Equals("0"))
                    {
                        var classWhereFilterIsConfiguredOn = filter.Class;
                        sourceDottedAddressAttributeID = ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(session, classWhereFilterIsConfiguredOn, request.SourceDottedAddress).GetFirstAttribute().ID;
                    }
                    // The query is tied to the parent only when binding is requested with a
                    // positive class ID and a non-zero object ID.
                    if (bindToParent && classId > 0 && objectId != 0)
                    {
                        ServiceProvider.GetRequiredService<IDataObjectHelper>();
                        filterQuery.ConstrainToRelatedObject(classId, objectId, null, false, runningInSameClassFilterMode ? 0 : sourceDottedAddressAttributeID);
                    }
                    if (Filters.TheFilterBeingExecutedIsConsideredASameClassAssociationFilter(session, filter.Class, bindToParent, runningInSameClassFilterMode, bl))
                    {
                        filterQuery.ForceQueryToRunAsSameClassAssociation(Filters.GetTheClassThatIsBeingSameClassAssociatedTo(session, filter.Class, bindToParent, runningInSameClassFilterMode, bl));
                    }
                    // Only constraints parsed from the request's JSON against its class ID are
                    // applied, and the sorts argument is null.
                    Filters.ApplySortsAndConstraints(filterQuery, null, Filters.ParseJSONConstraints(session, classId, request.JsonConstraints));
                }
                // The count is written only when a filter query was created; otherwise the
                // response goes straight from "d" to "canceled".
                sb.AppendFormat("\"count\":{0},", filterQuery.ExecuteForCount());
            }

            sb.AppendFormat("\"canceled\":{0}", success ? "false" : "true");
            sb.Append("}");
            _resultsText = sb.ToString();
            // The stale mark comes after the response text is stored and does not depend on
            // success, so it also happens when every save failed.
            Filters.MarkFilterQueryResultsStale(this._filterGUID, this._session);
            return success;
        }
    }
}
