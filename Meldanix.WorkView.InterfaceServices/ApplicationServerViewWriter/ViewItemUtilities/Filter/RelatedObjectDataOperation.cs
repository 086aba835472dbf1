/*
 * Returns, as JSON, the values of a filter's related columns for one row object. The constructor
 * loads the screen, the filter's class and object, and the row's class and object, all with
 * attributes fully populated. Execute takes the filter's view attributes whose data addresses
 * share the source prefix, reads the row object's view data for them, and writes each value into a
 * "d" object keyed by full data address. The text goes to _resultsText whether the work succeeds
 * or throws, and only success returns true.
 */
using static Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.ViewItemUtilities;
using System;
using System.Linq;
using System.Text;
using Meldanix.Core;
using Meldanix.Types;
using  Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using System.Web;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.WorkView.Solutions;
using Meldanix.Common.Core.Html;
using Newtonsoft.Json;
using System.Collections.Generic;


namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    class RelatedObjectDataOperation : BatchFilterOperation
    {
        private IScreen _screen;
        private IClass _wvClass;
        private IObject _wvObject;
        private IClass _rowWVClass;
        private IObject _rowWVObject;
        private string _dataaddress;
        private long _relatedClassId;
        private long _relatedObjectId;

        public RelatedObjectDataOperation(Session session, string uuid, string filterGUID , long filterId, long viewItemId, long classId, long screenId, long objectId, long rclassId, long robjectId, string dottedaddress, long relatedClassId, long relatedObjectId, string sourceDottedAddress, string linkDottedAddress) : 
                base(session, screenId, uuid, viewItemId, filterId, filterGUID,sourceDottedAddress, linkDottedAddress)
        {
            var cm = ServiceProvider.GetRequiredService<IComponentManager>();
            _screen = cm.GetScreenByID(session, screenId);
            Guard.VerifyArgumentNotNull(_screen, nameof(_screen));
            _wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classId);
            _wvObject = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, _wvClass, objectId, GetObjectFlags.FullyPopulateAttributes);
            this.OperationType = BatchFilterOperationTypes.RelatedObjectData;
            
            _dataaddress = dottedaddress;
            _rowWVClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, rclassId);
            _rowWVObject = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, _rowWVClass, robjectId, GetObjectFlags.FullyPopulateAttributes);
            _relatedClassId = relatedClassId;
            _relatedObjectId = relatedObjectId;

        }
        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }
        internal override bool Execute()
        {
            bool success = false;

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.AppendFormat("\"uuid\":\"{0}\",", this.UUID);
            try
            {
                IFilter filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(_session, _filterId);
                StringBuilder resultsObject = new StringBuilder();
                resultsObject.Append("\"d\":{");

                // Keeps everything up to and including the first dot, so "Vendor.Name" gives
                // "Vendor.". With no dot, IndexOf returns -1, the length becomes 0 and the prefix
                // is empty, which every address starts with.
                string trimmedSourceDataAddress = _dataaddress.Substring(0, _dataaddress.IndexOf('.') + 1);
                // The row object's view data is read for the related columns' addresses, each with the
                // source prefix stripped.
                string[] addressList = filter.ViewAttributes.Where(X => X.DataAddress.StartsWith(trimmedSourceDataAddress) && X.DataAddress.IndexOf('.') > -1)
                    .Select(X => X.DataAddress.Remove(0, trimmedSourceDataAddress.Length)).ToArray();
                IViewData viewData = ServiceProvider.GetRequiredService<IViewDataService>().GetViewDataForObject(_session, _rowWVClass, _rowWVObject.ID, addressList);
                // The loop uses the same prefix as addressList, and the dot test below matches its
                // second condition, so each stripped address looked up here was in the requested
                // list.
                foreach (IFilterViewAttribute viewAttribute in filter.ViewAttributes.Where(X => X.DataAddress.StartsWith(trimmedSourceDataAddress)))
                {
                    if (viewAttribute.DataAddress.IndexOf('.') > -1)
                    {
                        //Strip off the front of the dotted address because it is not needed.
                        string stripedDataAddress = viewAttribute.DataAddress.Remove(0, trimmedSourceDataAddress.Length);

                        object value = null;

                        if (viewData.TryGetFieldValueBy(stripedDataAddress, out value))
                        {
                            // The value is formatted for the attribute's type by
                            // Filters.updateViewItemValue and then JSON-escaped. An input-variable
                            // attribute also gets an "<address>_isInput" key, but only when a
                            // value was found.
                            resultsObject.AppendFormat("\"{0}\":\"{1}\",", viewAttribute.DataAddress, HtmlUtility.EscapeStringForJSON(Filters.updateViewItemValue(value.ToString(), (int)viewAttribute.GetAttribute().Type).ToString()));
                            if(viewAttribute.IsInputVariable)
                            {
                                resultsObject.AppendFormat("\"{0}_isInput\":\"true\",", viewAttribute.DataAddress);
                            }
                        }
                        else
                        {
                            // A field missing from the view data is still written as an empty
                            // string, so every matching dotted attribute has a key in "d".
                            resultsObject.AppendFormat("\"{0}\":\"{1}\",", viewAttribute.DataAddress, string.Empty);
                        }
                    }
                }
                // Drops the comma after the last pair. When nothing was written, the last
                // character is "{" and the result is an empty "d" object.
                if (resultsObject[resultsObject.Length - 1] == ',')
                {
                    resultsObject.Remove(resultsObject.Length - 1, 1);
                }
                resultsObject.Append("},");
                sb.Append(resultsObject.ToString());
                sb.Append("\"canceled\":false");
                sb.Append("}");
                success = true;
            }
            catch (Exception e)
            {
                // The response then carries canceled true and the message encoded with
                // JavaScriptStringEncode, but no "d" member, because resultsObject is appended
                // only after the loop finishes.
                ErrorViewerWriter.Write(e);
                sb.Append("\"canceled\":true,");
                sb.AppendFormat("\"e\":\"{0}\"", HttpUtility.JavaScriptStringEncode(e.Message));
                sb.Append("}");
            }
            finally
            {
                // This runs on both paths, so _resultsText always holds closed JSON text, for
                // example {"uuid":"u1","d":{"Vendor.Name":"A1"},"canceled":false}.
                _resultsText = sb.ToString();
            }
            return success;
        }
    }
}
