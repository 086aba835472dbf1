/*
 * Creates a new object of a requested class as one step of a batch filter request and replies with
 * a JSON row the client can show in the filter grid. The constructor resolves both classes through
 * the class provider and keeps the parent object id and dotted address. Execute then links the new
 * object to its parent when an address is given, stores and publishes it, and writes one value per
 * filter view attribute. The JSON reply, or a canceled reply with the error message, is left in
 * the results text for the caller.
 */
using Meldanix.WorkView.Core;
using System;
using System.Text;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    /// <summary>
    /// A filter operation that creates a new object
    /// </summary>
    internal class CreateObjectFilterOperation : BatchFilterOperation
    {
        private IClass _wvClass = null;
        private IClass _createClass = null;
        private long _parentObjectId = 0;
        /// <summary>
        /// This comes from the operation's own sourcedottedaddress node rather than the request
        /// header's address. It is resolved against the created class, and its first attribute
        /// receives the parent object id.
        /// </summary>
        private string _sourceDottedAddress;

        public CreateObjectFilterOperation(Meldanix.Core.Session session, long screenId, string uuid, string filterGUID, long filterId,
                                long viewItemId, long classId, long objectId, long createClassId, string sourceDottedAddress, string linkDottedAddress)
            : base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            _wvClass = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(session, classId);
            _createClass = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(session, createClassId);
            _parentObjectId = objectId;
            _sourceDottedAddress = sourceDottedAddress;
            OperationType = Enumerations.BatchFilterOperationTypes.CreateObject;
        }

        internal override bool ExecuteWithContext(BatchFilterRequest request = null)
        {
            return Execute();
        }

        internal override bool Execute()
        {
            bool success = false;
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.AppendFormat("\"uuid\":\"{0}\",", HttpUtility.JavaScriptStringEncode(UUID));

            try
            {
                // If we're being asked to create a child object, we need to establish parent-child relationship
                var avl = new AttributeValueList();
                if (Meldanix.StringUtils.IsNotNullOrEmpty(_sourceDottedAddress))
                {
                    var parentDotAttribute = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().CreateDottedAddress(_session, _createClass, _sourceDottedAddress);
                    avl.Add(Meldanix.WorkView.Core.AttributeValue.CreateAttributeValue(_session, parentDotAttribute.GetFirstAttribute(), _parentObjectId));
                }

                Meldanix.WorkView.ResultObjects.ICreateObjectResult result = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IObjectService>().CreateObject(_session,_createClass, avl, Meldanix.WorkView.StoreObjectOptions.StoreAndPublish);
                IObject o = result.GetObject(_session);
                string sCreateErrorMessage = result.ErrorMessage;
                // An error message on the create result is turned into an exception, so the catch
                // writes a canceled reply carrying that message instead of a row.
                if (Meldanix.StringUtils.IsNotNullOrEmpty(sCreateErrorMessage))
                {
                    throw new Exception (sCreateErrorMessage);
                }

                // The filter is loaded for its view attributes, which fix the order and count of
                // values in the row's inner d array.
                IFilter f = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(_session, _filterId, false);
                var sbResult = new StringBuilder();
                sbResult.Append("\"d\":{");
                sbResult.AppendFormat("\"_dId\":\"{0}\",", o.ID);
                // Both _dId and _oId carry the new object's ID.
                sbResult.AppendFormat("\"_oId\":\"{0}\",", o.ID);
                sbResult.AppendFormat("\"_cId\":\"{0}\",", o.ClassID);
                if (_createClass.HasCompositeKey)
                {
                    // Classes with a composite key get this field with an empty value.
                    sbResult.AppendFormat("\"_compositeKey\":\"{0}\",", string.Empty);

                }              
                sbResult.Append("\"d\":[");
                foreach (IFilterViewAttribute ixViewAttrib in f.ViewAttributes)
                {
                    IAttributeValue av = o.GetAttributeValue(ixViewAttrib.DataAddress);
                    if (av != null)
                    {
                        sbResult.AppendFormat("\"{0}\",", Meldanix.Common.Core.Html.HtmlUtility.EscapeStringForJSON(ViewItemUtilities.Filters.updateViewItemValue(av.Value.ToString(), (int)ixViewAttrib.GetAttribute().Type).ToString()));
                    }
                    else
                    {
                        // A missing attribute value still adds an empty string, keeping one entry
                        // per view attribute so the client's columns stay aligned.
                        sbResult.AppendFormat("\"{0}\",", string.Empty);
                    }
                }

                // Drops the comma after the last value; with two attributes holding a and b, the
                // array text "a","b", becomes "a","b" before ]}, closes it.
                sbResult.Remove(sbResult.Length - 1, 1);

                sbResult.Append("]},");

                sb.Append(sbResult.ToString());
                sb.Append("\"canceled\":false");
                sb.Append("}");
                success = true;
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex);
                sb.Append("\"canceled\":true,");
                sb.AppendFormat("\"e\":\"{0}\"", HttpUtility.JavaScriptStringEncode(ex.Message));
                sb.Append("}");
            }
            finally
            {
                // Set in finally so ResultsText holds either the row or the canceled reply,
                // whichever path was taken.
                _resultsText = sb.ToString();
            }
            return success;
        }
    }
}
