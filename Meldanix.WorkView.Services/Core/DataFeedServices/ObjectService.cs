using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services.Core.DataFeedServices.DTOs;
using Meldanix.WorkView.Services.Core.DataFeedServices.Helpers;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.WorkView.Services.DataFeedServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.OWIN.Core.Diagnostics;
using static Meldanix.StringUtils;

namespace Meldanix.WorkView.Services.Core.DataFeedServices
{
    public class ObjectService : Meldanix.WorkView.Services.DataFeedServices.IObjectService
    {
        public ObjectService()
        {

        }

        public async Task<object> FetchById(string id, string classId)
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //docs aren't precise on how threading works in this context. Lets call an API
                //to make this event synchrounous to the event loop this will result in a proper
                //http 404 response being logged correctly. Otherwise the event loop completes
                //before the exception is tossed causing an unhandled exception in the logs.
                var obj = getWorkviewObject(classId, id);

                return hydrateObject(obj);
            });
        }

        public async Task<object> AssociateObjects(string contextObjectId, string contextClassId, IEnumerable<Tuple<string, string>> selectedObjects, string mobileComponentId = "0")
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //get soon to be family session
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                if (session == null) { throw new InvalidSessionException("This session is not valid"); }
                //always need to acquire the license first thing you do
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);
                //create the dto object to coordinate with the helpers
                var dto = new OperationGetObjectDTO(session, contextClassId, contextObjectId,"0", "", "", "", null);

                List<Tuple<long, long>> selectedObjectHandles = new List<Tuple<long, long>>();
                long obj = 0;
                long cls = 0;
                foreach(var selectedObject in selectedObjects)
                {
                    //make sure the casts to long are valid before adding to array
                    long.TryParse(selectedObject.Item1, out obj);
                    long.TryParse(selectedObject.Item2, out cls);
                    //if valid, add the objectId/classId to the select objects the dto will know about
                    if (obj != 0 && cls != 0)
                    {
                        selectedObjectHandles.Add(new Tuple<long, long>(obj, cls));
                    }
                    //reset values to handle the next select object
                    obj = 0;
                    cls = 0;
                }

                long mobileComponentIdLong = 0;
                long.TryParse(mobileComponentId, out mobileComponentIdLong);

                //call the helper method to complete the associations and return a client refresh model
                return OperationObjectHelper.AssociateObjects(dto, selectedObjectHandles, mobileComponentIdLong);
            });
        }

        private object hydrateObject(IObject obj, string rootObjectId = "", 
                                                        string rootClassId = "",
                                                        string dottedAddress = "", 
                                                        List<string> attributesIWantBack = null)
        {
            //handle root object/class id. Root is the main object that the dotted addresses are built from
            //typically this wont change but if you ever need to recall an attribute for a relationship the
            //object/class ids become relative to the nested attribute value
            var detailModel = new ObjectModel()
            {
                ObjectId = (!rootObjectId.IsNotNullOrEmpty()) ? 
                    obj.ID.ToString() : rootObjectId,
                ClassId = (!rootClassId.IsNotNullOrEmpty()) ?
                    obj.ClassID.ToString() : rootClassId,
                AttributeValues = new Dictionary<string, AttributeValueModel>()
            };
            //detect if this is a relationship scenario
            if (dottedAddress.IsNotNullOrEmpty() && attributesIWantBack != null
                && attributesIWantBack.Count > 0)
            {
                //handle the issue of getting attributes a level deep in a relationship
                if(dottedAddress.Contains(".") == true)
                {
                    dottedAddress = dottedAddress.Split('.')[0];
                }

                //create an objectmodel for the object the attribute relates to
                var nestedObject = new ObjectModel()
                {
                    ObjectId = obj.ID.ToString(),
                    ClassId = obj.ClassID.ToString(),
                    AttributeValues = new Dictionary<string, AttributeValueModel>()
                };

                //1. collect all the attribute IDs from the dotted addresses at this level
                var attrIdsThatTheObjectContains = getDottedAddressesAtThisLevel(dottedAddress);
                //2. Recursivly hydrate ONLY the attribute values the user cares about
                string dottedAddressWithPrepend = dottedAddress;
                foreach (var attrValue in obj.AttributeValues)
                {
                    if (attrIdsThatTheObjectContains.Contains(attrValue.Attribute.ID.ToString()))
                    {
                        dottedAddressWithPrepend = $"{dottedAddress}.{dottedAddressWithPrepend}";
                        nestedObject.AttributeValues.Add(attrValue.Attribute.ID.ToString(), getAttributeValue(attrValue, dottedAddressWithPrepend, attributesIWantBack));
                    }
                }

                //3. Package the details for this relationship into the ObjectModel object
                var atValModel = new AttributeValueModel(nestedObject);
                detailModel.AttributeValues.Add(dottedAddress, atValModel);

                return detailModel;
            }
            else
            {
                foreach(var attValue in obj.AttributeValues)
                {
                    detailModel.AttributeValues.Add(attValue.Attribute.ID.ToString(), getAttributeValue(attValue, dottedAddress, attributesIWantBack));
                }

                return detailModel;
            }

        }

        private IEnumerable<string> getDottedAddressesAtThisLevel(string addressOfRelationship = "", List<string> allDesiredDottedAddresses = null)
        {
            if (addressOfRelationship.IsNotNullOrEmpty() && !addressOfRelationship.EndsWith("."))
            {
                addressOfRelationship = $"{addressOfRelationship}.";
            }

            IEnumerable<string> attributeIdsThisObjectShouldContain = new List<string>();
            if (allDesiredDottedAddresses != null)
            {
                //1. Trim off unwanted addresses
                attributeIdsThisObjectShouldContain =
                    allDesiredDottedAddresses.Select(x =>
                     addressOfRelationship.IsNullOrEmpty() ? x :
                         x.StartsWith(addressOfRelationship) ? x.Substring(addressOfRelationship.Length) : ""
                    );

                //2. Distinct values based on the dotted addresses at this level in the relationship
                attributeIdsThisObjectShouldContain = attributeIdsThisObjectShouldContain.Select(x => x.Contains(".") ?
                    x.Substring(0, x.IndexOf(".")) : x).Distinct();

                //3. Remove any empty addresses
                attributeIdsThisObjectShouldContain = attributeIdsThisObjectShouldContain.Where(x => !string.IsNullOrEmpty(x));
            }

            return attributeIdsThisObjectShouldContain;
        }

        private AttributeValueModel getAttributeValue(IAttributeValue attr,
                                                      string dottedAddress = "",
                                                      List<string> allDesiredDottedAddresses = null)
        {
            //get soon to be family session
            Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
            if (session == null) { throw new InvalidSessionException("This session is not valid"); }
            //always need to acquire the license first thing you do
            ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

            if (attr.Value == null)
            {
                return null;
            }

            if (attr.Attribute.Type == AttributeType.Relation)
            {
                //create a new object to house the relationship attribute info
                var objModel = new ObjectModel();
                objModel.ObjectId = attr.Value;
                objModel.ClassId = attr.Attribute.RelatedClassID.ToString();
                objModel.AttributeValues = new Dictionary<string, AttributeValueModel>();
                //get the object the relationship is relatied to
                var relatedObj = getWorkviewObject(objModel.ClassId, objModel.ObjectId);

                //if the allDesiredDottedAddresses is null, grab all
                //the attribute ids that the relationship object has
                IEnumerable<string> attributesIDsThatTheRelationshipCares = new List<string>();
                if (allDesiredDottedAddresses != null)
                {
                    attributesIDsThatTheRelationshipCares = getDottedAddressesAtThisLevel(dottedAddress, allDesiredDottedAddresses);
                }
                else
                {
                    attributesIDsThatTheRelationshipCares = relatedObj.AttributeValues.Select(x => x.Attribute.ID.ToString());
                }
                
                //append the attribute values for the relationship, ONLY if the dotted address has those attributes ids
                foreach (var avs in relatedObj.AttributeValues)
                {
                    if (attributesIDsThatTheRelationshipCares.Contains(avs.Attribute.ID.ToString()))
                    {
                        objModel.AttributeValues.Add(avs.Attribute.ID.ToString(), getAttributeValue(avs, dottedAddress, allDesiredDottedAddresses));
                    }
                }

                //create an attribute value model to return to the model
                var retVal = new AttributeValueModel(objModel);

                return retVal;
            }

            if (attr.Attribute.Type == AttributeType.Image && attr.Value != null)
            {
                var docAttribute = new AttributeValueModel(attr.Value,
                                              DocumentHelper.GetDocument(session, attr.Value));
                return docAttribute;
            }

            return new AttributeValueModel(attr.Value);
        }

        private IObject getWorkviewObject(string classId, string id)
        {
            //get soon to be family session
            Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
            if (session == null) { throw new InvalidSessionException("This session is not valid"); }
            //always need to acquire the license first thing you do
            ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

            long classIdLong = 0;
            if (!long.TryParse(classId, out classIdLong))
            {
                throw new ResourceNotFoundException();
            }

            return getWorkviewObject(classIdLong, id);
        }

        private IObject getWorkviewObject(long classId, string id)
        {
            //get soon to be family session
            Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
            if (session == null) { throw new InvalidSessionException("This session is not valid"); }
            //always need to acquire the license first thing you do
            ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

            var cls = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session.DataSourceName, classId);
            if (cls == null)
            {
                throw new ResourceNotFoundException();
            }

            long idLong = 0;
            if (!long.TryParse(id, out idLong))
            {
                throw new ResourceNotFoundException();
            }

            var obj = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, cls, idLong, GetObjectFlags.RefreshAttributes);
            if (obj == null)
            {
                throw new ResourceNotFoundException();
            }

            return obj;
        }

   }
}
