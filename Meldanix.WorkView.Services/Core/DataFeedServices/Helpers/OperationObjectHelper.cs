using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services.Core.DataFeedServices.DTOs;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Newtonsoft.Json;
using Meldanix.Localization;
using Meldanix.OWIN.Core.Diagnostics;
using Meldanix.WorkView.Core;
using MobileComponentType = Meldanix.WorkView.ComponentType;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    /// <summary>
    /// This contains the methods needed to perform object operations on an object like Create, Save, Delete, and Get.
    /// </summary>
    public class OperationObjectHelper
    {
        /// <summary>
        /// This will be used to get back an object from the database and shape it for Operations.
        /// This method is NOT to be used in PartialService. If PartialService calls this it will return operations because it has a MobileComponentId and try to get operations.
        /// </summary>
        /// <param name="getObjectDTO">This will allow us to get all the variables we need to set what we need for the object.</param>
        /// <returns>This will return back an object to be used for an operation.</returns>
        // ReSharper disable once InconsistentNaming
        public static ObjectModel GetObject(OperationGetObjectDTO getObjectDTO)
        {
            var genericDataObject = getWorkViewObject(getObjectDTO);

            // getWorkViewObject throws when nothing is found, so this check covers only a null
            // coming back on some other path.
            if (genericDataObject == null)
            {
                throw new ResourceNotFoundException();
            }

            // A view is logged only after the object was found, and before shaping.
            storeEventLogEntry(getObjectDTO.Session, EventLogType.View, getObjectDTO.ObjectId, getObjectDTO.ClassId,
                "Viewed by WorkView Mobile");

            return hydrateObject(getObjectDTO, genericDataObject);
        }


        /// <summary>
        /// This method will associate object(s) to another object via a targetClassId and Filter passed in. It will then return the filter results.
        /// </summary>
        /// <param name="getObjectDTO">This is the DTO that contains the objectId and classId of the object we are associating to.</param>
        /// <param name="selectedObjects">This is the List of objects we are associating to the object.</param>
        /// <param name="mobileComponentId">This is the mobile component id of the component.</param>
        /// <returns>This will return back the results of a filter.</returns>
        // ReSharper disable once InconsistentNaming
        public static FilterResultsModel AssociateObjects(OperationGetObjectDTO getObjectDTO, IEnumerable<Tuple<long, long>> selectedObjects, long mobileComponentId = 0)
        {
            FilterResultsModel toReturn = null;

            IObject newRelatedObject = GetObjectAsWorkviewObject(getObjectDTO);

            // A missing source object gives a model that carries an error. A missing or disabled
            // component, missing props, or a missing filter all give null.
            if (newRelatedObject == null)
            {
                var diagnosticsHelper = new SessionDiagnosticsHelper(getObjectDTO.Session, (Common.Core.OnDemandDiagnostics.SessionLoggingType)19L);
                string objectNotFound = Strings.GetString("STR_RC_WV_MOBILE_OOH_COULDNOTGETOBJECT", getObjectDTO.ClassId, getObjectDTO.ObjectId);
                diagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => objectNotFound);
                DiagnosticsLogger.WriteErrorMessage(objectNotFound);
                toReturn = new FilterResultsModel();
                toReturn.Exception = new ExceptionModel(ExceptionType.Query , objectNotFound);
                return toReturn;
            }

            var component = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(getObjectDTO.Session.DataSourceName, mobileComponentId);
            if (component == null)
            { return toReturn; }
            var props = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(getObjectDTO.Session.DataSourceName, mobileComponentId);
            if (props == null || !FlagUtility.IsFlagSet(component.Flags, MobileComponentFlags.Enabled))
            { return toReturn; }
            long filterSourceType = 0;
            long filterSource = 0;
            IFilter filter = null;

            if (props.Any(p => p.ComponentProperty == MobileComponentProperty.FilterSourceType))
            {
                var fst = props.First(p => p.ComponentProperty == MobileComponentProperty.FilterSourceType);
                long value = 0;
                // A value that does not parse leaves 0, which is passed on as "0".
                long.TryParse(fst.Value, out value);
                filterSourceType = value;
            }

            if (props.Any(p => p.ComponentProperty == MobileComponentProperty.FilterSource))
            {
                var fs = props.First(p => p.ComponentProperty == MobileComponentProperty.FilterSource);
                long value = 0;
                long.TryParse(fs.Value, out value);
                filterSource = value;
            }

            if (props.Any(p => p.ComponentProperty == MobileComponentProperty.FilterId))
            {
                var fId = props.First(p => p.ComponentProperty == MobileComponentProperty.FilterId);
                long value = 0;
                long.TryParse(fId.Value, out value);
                filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(getObjectDTO.Session.DataSourceName, value);
            }

            if (filter == null)
            { return toReturn; }

            // Only Item2 of each pair is used, as the id of the object to associate. Each
            // association is made against the filter's class.
            foreach (var so in selectedObjects)
            {
                newRelatedObject.AssociateObjects(filter.ClassID, so.Item2, filterSourceType.ToString(), filterSource.ToString());
            }

            // The filter is run after every association is made, so the returned results include
            // the new links.
            toReturn = OperationFilterHelper.ExecuteFilter(new FilterDTO(getObjectDTO.Session, filter.ID.ToString(), mobileComponentId, getObjectDTO.ObjectId,
                    getObjectDTO.ClassId, false, false, true, false, null, null, null, null, null, false, 0));
            return toReturn;
        }

        //used by others. 
        public static IObject GetObjectAsWorkviewObject(OperationGetObjectDTO getObjectDTO)
        {
            var genericDataObject = getWorkViewObject(getObjectDTO);
            if (genericDataObject == null)
            {
                return null;
            }
            // Any null along the way, whether object, class or view data, gives null and not an
            // exception.
            var wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(getObjectDTO.Session, getObjectDTO.ClassId);
            if (wvClass == null)
            { return null; }

            IProviderAccess providerAccess = ServiceProvider.GetRequiredService<IProviderAccess>();
            IViewData viewData = ServiceProvider.GetRequiredService <IViewDataProvider>().CreateViewData( getObjectDTO.Session, wvClass, genericDataObject, null);
            if (viewData == null)
            {
                return null;
            }
            return ServiceProvider.GetRequiredService<IObjectFactory>().CreateObject(viewData);
        }

        /// <summary>
        /// This will be used to get back an object from the database and shape it for Operations. The OperationGetObjectDTO passed in MUST be built using the NewRelated custom constructor. This will throw an error if an object is not returned.
        /// This method is NOT to be used in PartialService. If PartialService calls this it will return operations because it has a MobileComponentId and try to get operations.
        /// </summary>
        /// <param name="getObjectDTO">This will allow us to get all the variables we need to set what we need for the object. This DTO must be built using the NewRelated custom constructor.</param>
        /// <returns>This will return back an object to be used for an operation.</returns>
        // ReSharper disable once InconsistentNaming
        public static ObjectModel GetObjectWithNewRelatedObject(OperationGetObjectDTO getObjectDTO)
        {
            // The object is fetched from the new-related ids, but hydrated below with the original
            // DTO. The original DTO still carries the dotted address and the new-related ids that
            // hydrateObject uses.
            OperationGetObjectDTO newGetObjectDTO = new OperationGetObjectDTO(getObjectDTO.Session,
                getObjectDTO.NewRelatedClassId.ToString(), getObjectDTO.NewRelatedObjectId.ToString(), "0",
                "", "", "", null)
            {
                AllDesiredDottedAddresses = getObjectDTO.AllDesiredDottedAddresses
            };

            var genericDataObject = getWorkViewObject(newGetObjectDTO);

            if (genericDataObject == null)
            {
                throw new ResourceNotFoundException();
            }


            // The last segment is cut from the dotted address. For example, "12.5" becomes "12".
            // An address that starts with a dot or has no dot is left as it is.
            if (StringUtils.IsNotNullOrEmpty(getObjectDTO.DottedAddress) && getObjectDTO.DottedAddress.IndexOf(".",
                    StringComparison.Ordinal) > 0)
            {
                getObjectDTO.DottedAddress = getObjectDTO.DottedAddress.Substring(0,
                    getObjectDTO.DottedAddress.LastIndexOf(".", StringComparison.Ordinal));
            }


            // Viewing a new-related object is logged as an add against the new-related ids.
            storeEventLogEntry(getObjectDTO.Session, EventLogType.Add, newGetObjectDTO.ObjectId,
                newGetObjectDTO.ClassId, "Viewed by WorkView Mobile");

            return hydrateObject(getObjectDTO, genericDataObject);
        }

        /// <summary>
        /// This will be used to save an object to the database if new or update the object if it already exists. 
        /// </summary>
        /// <param name="saveObjectDTO">This will allow us to get all the variables we need to to save the object, so things like attribute values, etc.</param>
        /// <returns>This will return a status of success, or a model of the object if there is an error. The error model is returned as it has all that we need to display the problem.</returns>
        // ReSharper disable once InconsistentNaming
        public static object SaveObject(OperationSaveObjectDTO saveObjectDTO)
        {
            //setup exception logger
            SessionDiagnosticsHelper diagnosticsHelper = new SessionDiagnosticsHelper(saveObjectDTO.Session, (Common.Core.OnDemandDiagnostics.SessionLoggingType)19L);
            var wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(saveObjectDTO.Session.DataSourceName, saveObjectDTO.ClassId);
            if (wvClass == null)
            {
                throw new ResourceNotFoundException();
            }

            var obj = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(saveObjectDTO.Session, wvClass, saveObjectDTO.ObjectId, GetObjectFlags.IncludeInactive);

            if (obj == null)
            {
                throw new ResourceNotFoundException();
            }

            //get status of object before saving
            ObjectStatus objectStatus = obj.ActiveStatus;

            IMobileComponent pageComponent = null;

            //NOTE if we ever allow inline edit on PageTypes (8) we need to actually do a check on mobile component type
            if (saveObjectDTO.MobileComponentId != 0)
            {
                pageComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(saveObjectDTO.Session.DataSourceName, saveObjectDTO.MobileComponentId);
                // A missing component for a non-zero id is reported to the client as a rights
                // failure.
                if (pageComponent == null)
                {
                    var errorMessage = Strings.GetString("STR_RC_WV_MOBILE_OOH_USERDOESNOTHAVERIGHTSTOMOBILEAPP", saveObjectDTO.Session.User.Name);
                    diagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                    DiagnosticsLogger.WriteErrorMessage(errorMessage);
                    var sameAttrsErrorResponse = new OperationErrorModel(saveObjectDTO.OperationId.ToString(),
                        errorMessage) { Exception = new ExceptionModel(ExceptionType.Security, errorMessage) };
                    sameAttrsErrorResponse.SavedObject = false;
                    return sameAttrsErrorResponse;
                }

            }

            List<string> requiredAttributes = new List<string>();
            List<string> readonlyAttributes = new List<string>();
            List<string> attributesOnPage = new List<string>();

            if (pageComponent != null)
            {
                var pageChildren = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromMobileComponent(saveObjectDTO.Session.DataSourceName, pageComponent.ID, false, false);
                getAttributesOnPage(saveObjectDTO, pageChildren, out requiredAttributes, out readonlyAttributes, out attributesOnPage);
                // Read-only attributes are gathered only when a page component was given. Without
                // one, no read-only or required rules apply.
                if (readonlyAttributes.Any())
                {
                    foreach (string readonlyAttr in readonlyAttributes)
                    {
                        if (saveObjectDTO?.AttributeValues != null && saveObjectDTO.AttributeValues.Any(x => x.Key == readonlyAttr))
                        {
                            // Read-only values are removed before conversion, so they are never
                            // validated or written. This removal changes the caller's dictionary.
                            saveObjectDTO.AttributeValues.Remove(readonlyAttr);
                        }
                    }
                }

            }

            var attributesToSetObject = getAttributeValueList(saveObjectDTO.Session, wvClass, saveObjectDTO.AttributeValues);

            // The conversion returns one of three types: an error model for an unknown attribute,
            // an invalid-values model, or the list to save. The checks must stay in this order
            // before the cast below.
            if (attributesToSetObject is OperationErrorModel)
            {
                //we have an error and need to return it
                OperationErrorModel error = (OperationErrorModel)attributesToSetObject;
                diagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => error.Message);
                DiagnosticsLogger.WriteErrorMessage(error.Message);
                error.OperationId = saveObjectDTO.OperationId.ToString();
                error.SavedObject = false;
                return error;
            }

            if (attributesToSetObject is InvalidAttributeValuesModel)
            {
                InvalidAttributeValuesModel invalidAttributes = (InvalidAttributeValuesModel)attributesToSetObject;
                OperationErrorModel result = new OperationErrorModel(saveObjectDTO.OperationId.ToString(), invalidAttributes.Message);
                // The object is rehydrated with the failing fields flagged, so the client can show
                // the messages next to the fields.
                result.Data = generateSaveException(saveObjectDTO, attributesToSetObject);
                result.SavedObject = false;
                return result;
            }

            var attributesToSet = (AttributeValueList)attributesToSetObject;

            // If nothing changed and the object is active, the read-only, required and update
            // steps are all skipped, and no event log entry is written.
            bool needsToSave = getNeedsToSave(obj, attributesToSet);

            string error1 = String.Empty;

            //dont save if you dont have to
            if (needsToSave)
            {
                //now we need to remove anything that we dont want to save
                //    Take all attributes returned by the page (mobile component) and onscreen attributes
                //    Check the object to see if any of the onscreen readonly (this includes required onscreen attributes) attributes need to be written (This includes any that cannot be written due to Security or any other reason.)
                //    If any on-screen readonly(this includes required onscreen attributes) attribute potentially needs to be saved, return an error
                //        "One or more readonly attributes cannot be modified".
                //    Else
                //        take list of required attributes and see if the ones passed in have a value, so doing null or empty string check
                //            if there are any failures, return an error
                //  "One or more required attributes are not set".
                readonlyAttributes = removeReadonlyAttributesThatDoNotNeedSet(obj, readonlyAttributes, attributesToSet);
                if (readonlyAttributes.Any())
                {
                    error1 = Strings.GetString("STR_RC_WV_MOBILE_OOH_READONLYATTRSCANNOTBEMODIFIED");
                    var toReturn = new OperationErrorModel("", error1);
                    toReturn.Exception = new ExceptionModel(ExceptionType.SaveDenied, error1);
                    toReturn.SavedObject = false;
                    diagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => toReturn.Message);
                    DiagnosticsLogger.WriteErrorMessage(toReturn.Message);
                    return toReturn;
                }

                requiredAttributes = removeRequiredAttributesThatHaveAValue(obj, requiredAttributes,
                    attributesToSet);
                if (requiredAttributes.Any())
                {
                    error1 = Strings.GetString("STR_RC_WV_MOBILE_OOH_REQUIREDATTRSMUSTBESET");
                    var toReturn = new OperationErrorModel(saveObjectDTO.OperationId.ToString(), error1);
                    toReturn.Exception = new ExceptionModel(ExceptionType.RequiredAttributeNotSet, error1);
                    toReturn.SavedObject = false;
                    diagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => toReturn.Message);
                    DiagnosticsLogger.WriteErrorMessage(toReturn.Message);
                    return toReturn;
                }

                //actually save the object
                error1 = ServiceProvider.GetRequiredService<IObjectService>().UpdateObject(saveObjectDTO.Session, wvClass, obj,
                    attributesToSet).ErrorMessage;
            }


            // Any error text from the update stops the method before the event log entry and the
            // hydration.
            if (StringUtils.IsNotNullOrEmpty(error1))
            {
                return new OperationErrorModel(saveObjectDTO.OperationId.ToString(), error1);
            }

            if (needsToSave)
            {
                // The event log entry follows the status before saving: active means modified,
                // deleted means reactivated, and inactive-unrelated means undeleted. Other
                // statuses, such as archived, are saved but get no entry.
                switch (objectStatus)
                {
                    case ObjectStatus.Active:
                        storeEventLogEntry(saveObjectDTO.Session, EventLogType.Modify, saveObjectDTO.ObjectId,
                            saveObjectDTO.ClassId, "Modified by WorkView Mobile");
                        break;
                    case ObjectStatus.Deleted:
                        storeEventLogEntry(saveObjectDTO.Session, EventLogType.Modify, saveObjectDTO.ObjectId,
                            saveObjectDTO.ClassId, "Activated by WorkView Mobile");
                        break;
                    case ObjectStatus.InactiveUnrelated:
                    {
                        storeEventLogEntry(saveObjectDTO.Session, EventLogType.Undelete, saveObjectDTO.ObjectId,
                            saveObjectDTO.ClassId, "Undeleted by WorkView Mobile");
                        break;
                    }
                }
            }

            // After the save the object is fetched again, so the client sees the values as stored.
            // Only active and related-inactive objects are looked up on the first pass.
            return getHydratedObject(new OperationGetObjectDTO(saveObjectDTO), false);
        }

        /// <summary>
        /// This method will create a new object of the requested type. It will also add the attribute values and a relation if needed. 
        /// </summary>
        /// <param name="createObjectDTO">This is the DTO that contains all that is needed to create the object of the requested type.</param>
        /// <returns>This will return back an Object to use of the object that was created.</returns>
        public static ObjectModel CreateObject(OperationCreateObjectDTO createObjectDTO)
        {

            ObjectModel result = new ObjectModel();
            SessionDiagnosticsHelper sessionDiagnosticsHelper;
            sessionDiagnosticsHelper = new SessionDiagnosticsHelper(createObjectDTO.Session, (Common.Core.OnDemandDiagnostics.SessionLoggingType)19L);

            long mobileComponentIdRequested = 0;
            // An id that does not parse leaves 0, which means no requesting component.
            long.TryParse(createObjectDTO.MobileComponentId, out mobileComponentIdRequested);

            IMobileComponent requestingComponent = null;
            if (mobileComponentIdRequested != 0)
            {
                requestingComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(createObjectDTO.Session.DataSourceName, mobileComponentIdRequested);

                if (requestingComponent == null)
                {
                    var errorMessage = Strings.GetString("STR_RC_WV_MOBILE_OOH_USERDOESNOTHAVERIGHTSTOMOBILEAPP", createObjectDTO.Session.User.Name);
                    sessionDiagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                    DiagnosticsLogger.WriteErrorMessage(errorMessage);

                    result.Exception = new ExceptionModel(ExceptionType.Security, errorMessage);
                    return result;
                }
            }

            long classId = 0;
            if (!long.TryParse(createObjectDTO.ContextClassId, out classId))
            {
                var errorMessage = $"Operation - Create - a class must be provided: the given classid ({createObjectDTO.ContextClassId}) is invalid and does not represent a class.";
                sessionDiagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                DiagnosticsLogger.WriteErrorMessage(errorMessage);

                throw new ResourceNotFoundException();
            }



            var wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(createObjectDTO.Session, classId);
            if (wvClass == null)
            {
                var errorMessage = $"Operation - Create - a class must be provided: the given classid ({createObjectDTO.ContextClassId}) is invalid and does not represent a class.";
                var clientResponseMessage = Strings.GetString("STR_RC_WV_MOBILE_OOH_CREATEOPNEEDSVALIDCLASS");
                sessionDiagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                DiagnosticsLogger.WriteErrorMessage(errorMessage);

                result.Exception = new ExceptionModel(ExceptionType.Query, clientResponseMessage);
                return result;
            }

            if (mobileComponentIdRequested != 0 && requestingComponent != null)
            {
                long requestingClassId = ServiceProvider.GetRequiredService<IMobileComponentService>().GetClassIdFromComponent(createObjectDTO.Session.DataSourceName, mobileComponentIdRequested);
                var componentClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(createObjectDTO.Session, requestingClassId);

                // If the component's class is neither the created class nor one it can extend, the
                // component is dropped. The new object is then shaped from the class partial and
                // not from that component.
                if (requestingClassId != classId && !wvClass.CanExtend(requestingClassId))
                {
                    mobileComponentIdRequested = 0;
                }
            }
            else
            {
                mobileComponentIdRequested = 0;
            }

            // Fixed constraints from the filter fill in values only for addresses the caller did
            // not send, so values from the caller win.
            foreach (var attrValueModel in getConstraintsFromFilter(createObjectDTO.Session,
                         createObjectDTO.FilterId, createObjectDTO.ContextParentObjectId, createObjectDTO.ContextParentClassId))
            {
                if (!createObjectDTO.AttributeValues.ContainsKey(attrValueModel.Key))
                {
                    createObjectDTO.AttributeValues.Add(attrValueModel);
                }
            }


            var attributesToSetObject = getAttributeValueList(createObjectDTO.Session, wvClass, createObjectDTO.AttributeValues);

            if (attributesToSetObject is OperationErrorModel)
            {
                //we have an error and need to return it
                OperationErrorModel error = (OperationErrorModel)attributesToSetObject;
                string errorMessage = $"Operation - Create - save attributes could not save: {error.Message}";
                string clientResponseMessage = Strings.GetString("STR_RC_WV_MOBILE_OOH_ONEATTRIBUTESETCOULDNOTBEFOUND");
                sessionDiagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                DiagnosticsLogger.WriteErrorMessage(errorMessage);

                result.Exception = new ExceptionModel(ExceptionType.Query, clientResponseMessage);
                return result;
            }

            if (attributesToSetObject is InvalidAttributeValuesModel)
            {
                //we have an error and need to return it
                InvalidAttributeValuesModel invalidAttributes = (InvalidAttributeValuesModel)attributesToSetObject;
                string errorMessage = $"Operation - Create - save attributes could not save: {invalidAttributes.Message}";
                sessionDiagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                DiagnosticsLogger.WriteErrorMessage(errorMessage);

                return generateSaveException(new OperationSaveObjectDTO(createObjectDTO), attributesToSetObject);
            }

            var attributesToSet = (AttributeValueList)attributesToSetObject;

            long contextParentObjectId = 0;
            long contextParentClassId = 0;
            IObject contextParentObject = null;
            IClass contextParentClass = null;
            // A parent is used only when both ids parse, both are non-zero, and the class exists.
            // The object is fetched including inactive ones.
            if (long.TryParse(createObjectDTO.ContextParentObjectId, out contextParentObjectId) &&
                long.TryParse(createObjectDTO.ContextParentClassId, out contextParentClassId))
            {
                if (contextParentClassId != 0 && contextParentObjectId != 0)
                {
                    contextParentClass =
                        ServiceProvider.GetRequiredService<IClassProvider>().FromID(createObjectDTO.Session.DataSourceName, contextParentClassId);
                    if (contextParentClass != null)
                    {
                        contextParentObject = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(createObjectDTO.Session, contextParentClass,
                            contextParentObjectId, GetObjectFlags.IncludeInactive);
                    }
                }
            }

            //see if we need to also create a relationship
            IObject results = null;
            StoreObjectOptions flags = 0;
            if (contextParentObject != null)
            {
                string dottedAddressForIAttr = string.Empty;
                int howMany = 0;
                string sourceAddress = "";//first column is source address
                bool contextIsMobileComponent = false;
                // does the URL parameter tell us about the component providing the context.
                if (StringUtils.IsNotNullOrEmpty(createObjectDTO.ContextMobileComponentId))
                {
                    long contextMobileComponentId;
                    if (long.TryParse(createObjectDTO.ContextMobileComponentId, out contextMobileComponentId))
                    {
                        var contextComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(createObjectDTO.Session.DataSourceName, contextMobileComponentId);
                        // Only an enabled FAB component can supply the relationship address,
                        // through its FilterSourceType property. An id that does not parse, or a
                        // component of another kind, falls back to scanning the class attributes.
                        if (contextComponent.ComponentType == (long)MobileComponentType.Fab && FlagUtility.IsFlagSet(contextComponent.Flags, MobileComponentFlags.Enabled))
                        {
                            // ok, we have a component providing the context. consult its properties to see if the context component knows the builder attribute.
                            var contextProperties = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(createObjectDTO.Session.DataSourceName, contextMobileComponentId);
                            if (contextProperties.Any(p => p.ComponentProperty == MobileComponentProperty.FilterSourceType))
                            {
                                var prop = contextProperties.First(p => p.ComponentProperty == MobileComponentProperty.FilterSourceType);
                                long value = 0;
                                if (long.TryParse(prop.Value, out value))
                                {
                                    sourceAddress = value.ToString();
                                    contextIsMobileComponent = true;
                                }
                            }
                        }
                    }
                }

                if (!contextIsMobileComponent)
                {
                    // Each attribute related to the parent class, or to a class the parent class
                    // can extend, overwrites sourceAddress. The last match in attribute order is
                    // the one used.
                    foreach (var attrbybValue in wvClass.Attributes)
                    {
                        if (attrbybValue.RelatedClassID > 0 && howMany < 2)
                        {
                            if (attrbybValue.RelatedClassID == contextParentClassId ||
                                //is not exact match so check if thye class its related to can be extended by our class
                                contextParentClass.CanExtend(attrbybValue.RelatedClassID))
                            {
                                dottedAddressForIAttr = attrbybValue.ID.ToString();
                                sourceAddress = dottedAddressForIAttr;
                            }
                        }
                    }
                }
                // make sure the builder attribute is in the list of attributes we were given to guarantee the relationship.
                if (!attributesToSet.Any(a => a.Attribute.ID.ToString() == sourceAddress))
                {
                    // the caller didn't provide enough context for us to get the user past this interaction.
                    // we need to add the relationship as an attribute value.
                    IAttribute relationshipAttribute = getAttributeFromDataAddress(createObjectDTO.Session, wvClass, sourceAddress);
                    if (relationshipAttribute != null)
                    {
                        attributesToSet.Add(AttributeValue.CreateAttributeValue(createObjectDTO.Session, relationshipAttribute, contextParentObjectId));
                    }
                }
            }

            var session = createObjectDTO.Session;
            var objectResult = ServiceProvider.GetRequiredService<IObjectService>().CreateObject(session, wvClass, attributesToSet, flags, 0, 0) as IObjectResult;

            // A null result, or a result that is not an object result, falls through to the
            // generic create error below.
            results = objectResult?.GetObject(session);  
            if (results != null)
            {
                storeEventLogEntry(createObjectDTO.Session, EventLogType.Add, results.ID, results.ClassID,
                    "Created by WorkView Mobile");
                // The new object is fetched with inactive objects included, so it can be returned
                // even if it was not created as active.
                return getHydratedObject(new OperationGetObjectDTO()
                {
                    Session = createObjectDTO.Session,
                    MobileComponentId = mobileComponentIdRequested,
                    ClassId = results.ClassID,
                    ObjectId = results.ID
                }, true);
            }

            string errorMessage1 = $"Operation - Create - failed to create object: an object could not be created for class {wvClass.Name} ({createObjectDTO.ContextClassId}).";

            string clientResponseMessage1 = Strings.GetString("STR_RC_WV_MOBILE_OOH_COULDNOTCREATEOBJECT");
            sessionDiagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage1);
            DiagnosticsLogger.WriteErrorMessage(errorMessage1);

            result.Exception = new ExceptionModel(ExceptionType.Query, clientResponseMessage1);

            return result;
        }

        /// <summary>
        /// This method will delete an object based on the passed in objectId and classId of the object.
        /// </summary>
        /// <param name="deleteObjectDTO">This contains the object id and class id of the requested object to delete</param>
        /// <returns>This returns a bool, true if the delete was successful, or an OperationErrorModel if there was an error.</returns>
        public static object DeleteObject(OperationDeleteObjectDTO deleteObjectDTO)
        {
            var diagnosticsHelper = new SessionDiagnosticsHelper(deleteObjectDTO.Session, (Common.Core.OnDemandDiagnostics.SessionLoggingType)19L);

            long classId = 0;
            long objectId = 0;
            // Both ids must parse. Otherwise an error model is returned, and no exception is
            // thrown.
            if (long.TryParse(deleteObjectDTO.ClassId, out classId) && long.TryParse(deleteObjectDTO.ObjectId, out objectId))
            {
                var wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(deleteObjectDTO.Session.DataSourceName, classId);

                if (wvClass == null)
                {
                    var errorMessage = $"Operation - Delete - a class must be provided: the given classid ({deleteObjectDTO.ClassId}) is invalid and does not represent a class.";
                    diagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                    DiagnosticsLogger.WriteErrorMessage(errorMessage);

                    // An unknown class throws, while a failed delete returns an error model.
                    // Callers must handle both outcomes.
                    throw new ResourceNotFoundException();
                }

                var result = ServiceProvider.GetRequiredService<IObjectService>().DeleteObject(deleteObjectDTO.Session, wvClass, objectId);

                if (result.Code != DeleteObjectReturnCode.Success)
                {
                    var errorMessage =
                        $"Operation - Delete - There was an error deleting the object: deleting the object with classid ({deleteObjectDTO.ClassId}) and objectid ({deleteObjectDTO.ObjectId}) resulted in an error. {result}";
                    var clientResponseMessage = Strings.GetString("STR_RC_WV_MOBILE_OOH_COULDNOTDELETEOBJECT");
                    diagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                    DiagnosticsLogger.WriteErrorMessage(errorMessage);
                    return new OperationErrorModel(deleteObjectDTO.OperationId, errorMessage)
                    {
                        Exception = new ExceptionModel(ExceptionType.Query, clientResponseMessage)
                    };
                }

                // The return value is either the boolean true or an OperationErrorModel.
                return true;
            }
            else
            {
                var errorMessage =
                    $"Operation - Delete - There was no objectId or classId provided: the given classid ({deleteObjectDTO.ClassId}) and objectid ({deleteObjectDTO.ObjectId}) does not represent an object.";
                var clientResponseMessage = Strings.GetString("STR_RC_WV_MOBILE_OOH_COULDNOTDELETEOBJECT");
                diagnosticsHelper.WriteToLog(SessionLoggingType.Error, () => errorMessage);
                DiagnosticsLogger.WriteErrorMessage(errorMessage);

                return new OperationErrorModel(deleteObjectDTO.OperationId, clientResponseMessage)
                {
                    Exception = new ExceptionModel(ExceptionType.Query, clientResponseMessage)
                };
            }

        }

        public static IObject GetWorkViewObjectWithoutShape(OperationGetObjectDTO getObjectDTO)
        {
            long actualClassId = getObjectDTO.ClassId;
            // This resolves the stored class first and writes it back into the DTO, the same way
            // getWorkViewObject does.
            GetActualClassId(getObjectDTO, out actualClassId);
            getObjectDTO.ClassId = actualClassId;

            return ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(getObjectDTO.Session, getObjectDTO.ClassId, getObjectDTO.ObjectId, GetObjectFlags.IncludeInactive);
        }

        #region PrivateMethods

        private static bool getNeedsToSave(IObject obj, IAttributeValueList attributesToSet)
        {
            // Inactive, deleted and archived objects are always saved, even with identical values,
            // because saving is what changes their status.
            if (obj.ActiveStatus == ObjectStatus.InactiveUnrelated || obj.ActiveStatus == ObjectStatus.Deleted || obj.ActiveStatus == ObjectStatus.Archived)
            {
                //all of these require its to save as well
                return true;
            }

            bool needsToSave = false;
            //start with updating the ones that are in this list already and thus already exist. 
            foreach (IAttributeValue av in attributesToSet)
            {
                //find if it exists in the object already
                IAttributeValue avObj = obj.GetAttributeValue(av.Attribute);
                // Any single difference between the new value and the stored value is enough to
                // save, and the loop stops at the first one.
                if ((avObj == null && av != null) || (avObj != null && av == null) || (av != null && avObj != null && av.Value != avObj.Value))
                {
                    //found one that is different so we need to save. 
                    needsToSave = true;
                    break;
                }
            }
            return needsToSave;
        }

        private static List<string> removeRequiredAttributesThatHaveAValue(IObject obj, List<string> requiredAttributes, AttributeValueList attributesToSet)
        {
            //no attributesToSet so return all of them for it to error out as there is no value and all required
            if (attributesToSet == null || !attributesToSet.Any() || !requiredAttributes.Any())
            {
                return requiredAttributes;
            }

            List<string> removedAttrList = new List<string>();
            bool hasValue = false;
            IAttributeValue attr = null;
            string requiredAttributeValue = null;
            bool hasValueAlrdy = false;

            foreach (string requiredAttribute in requiredAttributes)
            {
                hasValue = false;
                attr = null;
                hasValueAlrdy = false;

                //important: line below is finding the local value of the object in case the user is not setting a new value for it and may rely upon an already existing value.
                requiredAttributeValue = obj.GetAttributeValueBy(requiredAttribute, false);

                if (!attributesToSet.Any(x => x?.Attribute?.ID.ToString() == requiredAttribute))
                {
                    hasValueAlrdy = true;
                }
                else
                {
                    attr = attributesToSet.FirstOrDefault(x => x?.Attribute?.ID.ToString() == requiredAttribute);

                    if (attr != null && StringUtils.IsNullOrEmpty(attr.Value))
                    {
                        hasValue = true;
                    }
                }

                // The list returned holds the required attributes that are still unmet. They are
                // those sent with an empty value, and those not sent where the object has no
                // stored value. An empty result means the save may go ahead.
                if (hasValue || (hasValueAlrdy && requiredAttributeValue == null))
                {
                    removedAttrList.Add(requiredAttribute);
                }
            }

            return removedAttrList;
        }

        private static List<string> removeReadonlyAttributesThatDoNotNeedSet(IObject obj, List<string> readonlyAttributes, AttributeValueList attributesToSet)
        {
            //no attributesToSet so return all of them for it to error out as there is no value and all required
            if (attributesToSet == null || !attributesToSet.Any() || !readonlyAttributes.Any())
            {
                return readonlyAttributes;
            }

            List<string> removedAttrList = new List<string>();
            IAttributeValue attr = null;
            string readonlyAttributeValue = null;
            bool notSetAlrdy = false;
            bool valueIsDifferent = false;
            foreach (string readonlyAttribute in readonlyAttributes)
            {
                attr = null;
                notSetAlrdy = false;
                valueIsDifferent = false;
                //important: line below is finding the local value of the object in case the user is not setting a new value for it and may rely upon an already existing value.
                readonlyAttributeValue = obj.GetAttributeValueBy(readonlyAttribute, false);

                if (!attributesToSet.Any(x => x?.Attribute?.ID.ToString() == readonlyAttribute))
                {
                    notSetAlrdy = true;
                }
                else
                {
                    attr = attributesToSet.FirstOrDefault(x => x?.Attribute?.ID.ToString() == readonlyAttribute);

                    if (attr != null)
                    {
                        // Sending an empty value for a read-only attribute counts as a change only
                        // when the object currently holds a non-empty value.
                        if (StringUtils.IsNullOrEmpty(attr.Value))
                        {
                            if (!StringUtils.IsNullOrEmpty(readonlyAttributeValue))
                            {
                                valueIsDifferent = true;
                            }
                        }
                        else if (!attr.Value.Equals(readonlyAttributeValue))
                        {
                            valueIsDifferent = true;
                        }
                    }
                }

                // The list returned holds the read-only attributes whose new value differs from
                // the stored one. Attributes that were not sent, or were sent unchanged, are
                // allowed.
                if (!notSetAlrdy && valueIsDifferent)
                {
                    removedAttrList.Add(readonlyAttribute);
                }
            }

            return removedAttrList;
        }

        private static void getAttributesOnPage(OperationSaveObjectDTO saveObjectDTO, ICoreObjectList<IMobileComponent> pageChildren, out List<string> requiredAttributes, out List<string> readonlyAttributes, out List<string> attributesOnPage)
        {
            requiredAttributes = new List<string>();
            readonlyAttributes = new List<string>();
            attributesOnPage = new List<string>();

            if (pageChildren != null)
            {
                // Only filter-type child components describe editable attributes, through their
                // FilterAttribute property.
                foreach (var cc in pageChildren.Where(x => x.ComponentType == (long)MobileComponentType.Filter))
                {
                    var props = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(saveObjectDTO.Session.DataSourceName, cc.ID);
                    if (props != null && props.Any())
                    {
                        //add to all attributesOnPage
                        //filterattribute props means we require it as a value as well. 
                        var attr = props.FirstOrDefault(x => x.ComponentProperty == MobileComponentProperty.FilterAttribute);
                        if (attr != null)
                        {
                            attributesOnPage.Add(attr.Value);
                            var readOnlyProp = props.FirstOrDefault(x => x.ComponentProperty == MobileComponentProperty.FilterReadOnly);
                            // A value of "1" marks the attribute read-only. It is then taken out
                            // of attributesOnPage, so each address sits in only one of the two
                            // lists.
                            if (readOnlyProp != null && readOnlyProp.Value == "1")
                            {
                                readonlyAttributes.Add(attr.Value);
                                if (attributesOnPage.Contains(attr.Value))
                                {
                                    attributesOnPage.Remove(attr.Value);
                                }
                            }

                            var requiredProp = props.FirstOrDefault(x => x.ComponentProperty == MobileComponentProperty.IsRequiredToSave);
                            if (requiredProp != null && requiredProp.Value == "1")
                            {
                                // Required addresses are cut to their first segment. For example,
                                // "37.31" becomes "37". This overwrites the property's Value on
                                // the loaded object, and it runs after the address was already
                                // added to the other lists in full.
                                if (attr.Value.Contains("."))
                                {
                                    string editAttributeWithoutFullAddress = attr.Value.Substring(0, attr.Value.IndexOf(".", StringComparison.Ordinal));
                                    attr.Value = editAttributeWithoutFullAddress;
                                }
                                // The list of required attributes is kept free of duplicates even
                                // when several components point at the same attribute.
                                if (!requiredAttributes.Contains(attr.Value))
                                {
                                    requiredAttributes.Add(attr.Value);
                                }
                            }
                        }

                    }
                }
            }
        }

        private static void storeEventLogEntry(Session session, EventLogType eventLogType, long objectId, long classId, string comment = null)
        {
            ServiceProvider.GetRequiredService<IEventLogService>().StoreEventLogEntry(session, eventLogType, objectId, classId, comment);
        }

        /// <summary>
        /// The object is rehydrated without a data row, so only the definition is filled in. The
        /// values the caller sent are then copied back, so nothing the user entered is lost.
        /// </summary>
        private static ObjectModel generateSaveException(OperationSaveObjectDTO saveObjectDTO, object attrs)
        {
            var invalidAttrsModel = (InvalidAttributeValuesModel)attrs;
            //build the classes up result and pass it back
            var result = hydrateObject(new OperationGetObjectDTO(saveObjectDTO), null);

            if (result != null && result.ObjectDefinition != null && result.ObjectDefinition.Attributes != null)
            {
                //add the attribute messages to the return object
                foreach (var invalidAttr in invalidAttrsModel.InvalidDottedAddresses)
                {
                    if (result.ObjectDefinition.Attributes.ContainsKey(invalidAttr.Key))
                    {
                        result.ObjectDefinition.Attributes[invalidAttr.Key].IsValid = false;
                        result.ObjectDefinition.Attributes[invalidAttr.Key].ErrorMessage = invalidAttr.Value;
                    }
                }
            }

            //this is just to put back the values they attempted to set that failed, so they can keep them. 
            result.AttributeValues = saveObjectDTO.AttributeValues;

            return result;
        }

        /// <summary>
        /// Passing true skips the first lookup pass and searches with the Deleted status straight
        /// away.
        /// </summary>
        private static ObjectModel getHydratedObject(OperationGetObjectDTO getObjectDTO, bool returnInactiveObject)
        {
            var genericDataObject = getWorkViewObject(getObjectDTO, returnInactiveObject);

            if (genericDataObject == null)
            {
                throw new ResourceNotFoundException();
            }


            return hydrateObject(getObjectDTO, genericDataObject);
        }

        private static IDictionary<string, AttributeValueModel> getConstraintsFromFilter(Session session, string filterId, string contextParentObjectId, string contextParentClassId)
        {
            long longFilterId = 0;

            IDictionary<string, AttributeValueModel> returnList =
                new Dictionary<string, AttributeValueModel>();

            // Only a non-zero filter id that parses gives constraints. Otherwise the dictionary
            // returned is empty.
            if (long.TryParse(filterId, out longFilterId) && longFilterId != 0)
            {
                var filter = ServiceProvider.GetRequiredService<IFilterProvider>()
                    .FromID(session.DataSourceName, longFilterId, false);
                if (filter != null && filter.FixedConstraints.Any())
                {
                    long tempId = 0;
                    long tempClassId = 0;

                    CreateFilterQueryProps props = null;
                    if (long.TryParse(contextParentClassId, out tempClassId) &&
                       long.TryParse(contextParentObjectId, out tempId))
                    {
                        props = new CreateFilterQueryProps(session, filter, tempClassId, tempId);
                    }
                    else
                    {
                        props = new CreateFilterQueryProps(session, filter);
                    }

                    var query = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(props);

                    // The query is limited to the parent only when both parent ids parsed to
                    // non-zero values.
                    if (tempId != 0 && tempClassId != 0)
                    {
                        query.ConstrainToRelatedObject(tempClassId, tempId);
                    }

                    // Only constraints on stock attributes become default values. A duplicate data
                    // address would throw on Add.
                    foreach (IFilterConstraint constraint in query.Constraints.Where(x => x.LastAttribute.IsStockAttribute == true))
                    {
                        returnList.Add(constraint.DataAddress, new AttributeValueModel(constraint.AttributeValue));
                    }
                }
            }

            return returnList;
        }

        private static object getAttributeValueList(Session session, IClass wvClass, IDictionary<string, AttributeValueModel> attributeValues)
        {
            //this is where we turn a list of dotteAddresses and values into AttributeValueList
            bool allValid = true;
            IDictionary<string, List<string>> invalidAttributes = new Dictionary<string, List<string>>();

            var attributesToSet = new AttributeValueList();
            if (attributeValues != null)
            {
                foreach (var attributeValue in attributeValues)
                {
                    var attribute = getAttributeFromDataAddress(session, wvClass, attributeValue.Key);

                    if (attribute != null)
                    {
                        //we can never set a formatted text value as it is not stored in 
                        //that column so continue if they pass one in
                        if (attribute.Type == AttributeType.FormattedText || attribute.IsCalculation)
                        {
                            continue;
                        }

                        IAttributeValue av = null;

                        // A missing value, or an empty value with no binary part, becomes an empty
                        // string, so that attribute is set to empty and not skipped.
                        if (attributeValue.Value == null || (attributeValue.Value.BinaryValue == null && (attributeValue.Value.Value == null || attributeValue.Value.Value.ToString() == string.Empty)))
                        {
                            av = AttributeValue.CreateAttributeValue(session, attribute, "");
                        }
                        else if (attribute.Type == AttributeType.Document && attributeValue.Value.BinaryValue != null)
                        {
                            // The binary value is round-tripped through JSON, whatever its runtime
                            // type, to turn it into a DocumentModel.
                            var doc = JsonConvert.DeserializeObject<DocumentModel>(JsonConvert.SerializeObject(attributeValue.Value.BinaryValue));

                            if (doc != null)
                            {
                                // A document is uploaded only when at least one page carries
                                // inline "data:" photo content. Otherwise av stays null and the
                                // attribute is left out of the save.
                                if (doc.PageUrls.Any(x => x.PhotoData != null && x.PhotoData.StartsWith("data:")))
                                {
                                    var docId = DocumentHelper.UploadDocument(session, doc);
                                    av = AttributeValue.CreateAttributeValue(session, attribute, docId);
                                }
                            }
                        }
                        else if (attribute.Type == AttributeType.CrossReference && attributeValue.Value.Value != null)
                        {
                            //if a value of a cross ref we only need to send the objectId. Just an objectId should cause no validation error as well.
                            dynamic crossReferenceValue = attributeValue.Value.Value;
                            // The value is dynamic, so the objectId member is probed before it is
                            // read. A cross-reference value without objectId is skipped.
                            if (IsObjectIdPropertyExists(crossReferenceValue))
                            {
                                string objId = crossReferenceValue.objectId;
                                av = AttributeValue.CreateAttributeValue(session, attribute, objId);
                            }
                        }
                        else
                        {
                            //all other types including date which is special and comes in as UTC, so it is converted to local time
                            if ((attribute.Type == AttributeType.Date || attribute.Type == AttributeType.DateTime) && attributeValue.Value.Value != null)
                            {
                                var dateValidationMessages = new List<string>();
                                // Validation runs on the raw UTC value before conversion. If
                                // parsing fails after validation passed, the value is stored as it
                                // was sent.
                                if (ValidationHelper.IsValid(session, attribute, attributeValue.Value.Value, out dateValidationMessages))
                                {
                                    DateTime passedInValue;
                                    if (DateTime.TryParse(Convert.ToString(attributeValue.Value.Value), Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.None, out passedInValue))
                                    {
                                        // Incoming dates are UTC and are stored as server-local
                                        // time. For example, 08:00 UTC becomes 10:00 on a UTC+2
                                        // server. This is the reverse of AttrValueToUTC.
                                        var realLocalTime = TimeZoneInfo.ConvertTimeFromUtc(passedInValue, TimeZoneInfo.Local);
                                        attributeValue.Value.Value = realLocalTime;
                                    }
                                    av = AttributeValue.CreateAttributeValue(session, attribute, attributeValue.Value.Value);
                                }
                                else
                                {
                                    invalidAttributes.Add(attributeValue.Key, dateValidationMessages);
                                    allValid = false;
                                }
                            }
                            else
                            {
                                var valValidationMessages = new List<string>();
                                if (ValidationHelper.IsValid(session, attribute, attributeValue.Value.Value, out valValidationMessages))
                                {
                                    av = AttributeValue.CreateAttributeValue(session, attribute, attributeValue.Value.Value);
                                }
                                else
                                {
                                    invalidAttributes.Add(attributeValue.Key, valValidationMessages);
                                    allValid = false;
                                }
                            }
                        }

                        // Once any value fails validation, later values are no longer collected.
                        // The partial list is thrown away anyway, because an invalid-values model
                        // is returned below.
                        if ((av != null) && allValid)
                        {
                            attributesToSet.Add(av);
                        }
                    }
                    else
                    {
                        //if we dont find an attribute we send back a message and dont set anything
                        return new OperationErrorModel("", $"Attribute {attributeValue.Key} was not found, so the value cannot be saved.");
                    }
                }

                // All invalid attributes are gathered before returning, so the client can mark
                // every bad field in one response. The keys are the addresses as sent, and a
                // duplicate key would throw on Add.
                if (!allValid)
                {
                    return new InvalidAttributeValuesModel("Save cannot be completed, there are invalid attribute values",
                        invalidAttributes);
                }


            }

            return attributesToSet;
        }

        private static bool IsObjectIdPropertyExists(dynamic obj)
        {
            bool propertyExists = false;

            try
            {
                // Reading a member that is missing from a dynamic object throws, so the catch
                // below means the property is absent.
                var objectId =
                    obj.objectId;
                propertyExists = true;
            }
            catch
            {
                return propertyExists;
            }
            return propertyExists;

        }

        private static IAttribute getAttributeFromDataAddress(Session session, IClass wvClass, string dataAddress)
        {
            //sometimes the attribute we find in the appDef is a dotted attribute. We take off the beginning until only the numeric 4; in "37.31.4".
            if (dataAddress.Contains("."))
            {
                // An address that ends in a dot, such as "37.31.", has nothing after its last dot,
                // so no attribute is returned.
                if (dataAddress.LastIndexOf(".") + 1 >= dataAddress.Length)
                {
                    return null;
                }
                else
                {
                    // Only the last segment names the attribute. For example, "37.31.4" becomes
                    // "4".
                    dataAddress = dataAddress.Substring(dataAddress.LastIndexOf(".") + 1);
                }
            }

            long id = 0;
            // An address that is not numeric gives null. Callers treat that as an unknown
            // attribute.
            if (long.TryParse(dataAddress, out id))
            {
                return ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(session.DataSourceName, id);
            }

            return null;
        }

        private static GenericDataObject getWorkViewObject(OperationGetObjectDTO getObjectDTO, bool returnInactiveObject = false)
        {
            long actualClassId = getObjectDTO.ClassId;
            // This resolves the class the stored object really belongs to and writes it back into
            // the DTO. Every later lookup that uses getObjectDTO.ClassId, including hydrateObject,
            // therefore sees the resolved class and not the one the caller sent.
            GetActualClassId(getObjectDTO, out actualClassId);
            getObjectDTO.ClassId = actualClassId;

            var wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(getObjectDTO.Session.DataSourceName, getObjectDTO.ClassId);
            if (wvClass == null)
            {
                throw new ResourceNotFoundException();
            }

            IPartial mobileComponent = null;

            // A component id uses the partial for that mobile form. Otherwise the class's own
            // partial decides which columns are fetched.
            if (getObjectDTO.MobileComponentId > 0)
            {
                mobileComponent = ServiceProvider.GetRequiredService<IPartialProvider>().FromSource(getObjectDTO.Session.DataSourceName, getObjectDTO.MobileComponentId, ObjectType.MobileForm);
            }
            else
            {
                mobileComponent = ServiceProvider.GetRequiredService<IPartialProvider>().FromSource(getObjectDTO.Session.DataSourceName, getObjectDTO.ClassId,
                    ObjectType.DtoClassPartial);
            }

            var dottedAddresses = getDottedAddressListForPartial(getObjectDTO.Session, mobileComponent);

            var queryTransmitProps = new CreateClassFilterQueryProps(getObjectDTO.Session, wvClass,
                dottedAddresses,
                returnInactiveObject ? ObjectStatus.Deleted : ObjectStatus.InactiveRelated,
                new QueryConstructionProps(FormattedTextQueryMode.DuplicateRequired));
            var query = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(queryTransmitProps);

            var constraint = new FilterQueryConstraintProps("1",
                wvOperator.Equal, getObjectDTO.ObjectId.ToString());
            query.AddConstraint(constraint);

            var queryResults = query.Execute();

            if (queryResults != null && queryResults.Count > 0 && queryResults.AsEnumerable() != null)
            {
                //get the data object out
                var viewData = queryResults.AsEnumerable().First();
                // The first row is used. The object id constraint should match only one.
                if (viewData == null)
                {
                    throw new ResourceNotFoundException();
                }
                var genericDataObject = viewData.GetResultDataObject;
                if (genericDataObject == null)
                {
                    throw new ResourceNotFoundException();
                }

                return genericDataObject;
            }

            // This is reached only when the second, Deleted-status query also found nothing, so
            // the object does not exist under either status.
            if (returnInactiveObject)
            {
                throw new ResourceNotFoundException();
            }
            // No row came back under the InactiveRelated status, so the lookup runs once more with
            // the Deleted status. That second call passes true, so it either returns a row or
            // throws at the check above, and the recursion never goes deeper than one level.
            return getWorkViewObject(getObjectDTO, true);
        }

        private static void GetActualClassId(OperationGetObjectDTO getObjectDTO, out long actualClassId)
        {
            //do this straggling method because our insane datafeeds pass garbage
            actualClassId = getObjectDTO.ClassId;
            long? toReturnClassId = null;
            var wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(getObjectDTO.Session.DataSourceName, getObjectDTO.ClassId);
            if (wvClass == null)
            {
                throw new ResourceNotFoundException();
            }

            List<string> addresses = new List<string>();
            // Attribute address 4 is always requested because getClassIdFromResult reads the class
            // id from its column. Removing it here makes every class lookup come back empty.
            addresses.Add(4.ToString()); //always get.

            var activeQueryTransmitProps = new CreateClassFilterQueryProps(getObjectDTO.Session, wvClass,
                addresses,
                ObjectStatus.InactiveRelated);
            var inActiveQueryTransmitProps = new CreateClassFilterQueryProps(getObjectDTO.Session, wvClass,
                addresses,
                ObjectStatus.Deleted);

            var activeQuery = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(activeQueryTransmitProps);
            var inActiveQuery = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(inActiveQueryTransmitProps);

            var constraint = new FilterQueryConstraintProps("1",
                wvOperator.Equal, getObjectDTO.ObjectId.ToString());
            activeQuery.AddConstraint(constraint);
            inActiveQuery.AddConstraint(constraint);

            // Active rows are tried first. The Deleted-status query runs only when the active one
            // yields no class id, so an active match always wins.
            var queryResults = activeQuery.Execute();

            toReturnClassId = getClassIdFromResult(queryResults);

            if (!toReturnClassId.HasValue)
            {
                queryResults = inActiveQuery.Execute();
                toReturnClassId = getClassIdFromResult(queryResults);
            }

            // If neither query finds a class id, actualClassId keeps the value the caller passed
            // in.
            if (toReturnClassId.HasValue)
            {
                actualClassId = toReturnClassId.Value;
            }
        }

        private static long? getClassIdFromResult(IQueryResults fqResults)
        {
            if (fqResults != null && fqResults.Count > 0 && fqResults.AsEnumerable() != null)
            {
                //get the data object out
                var viewData = fqResults.AsEnumerable().First();
                if (viewData == null)
                {
                    throw new ResourceNotFoundException();
                }
                var obj = viewData.GetResultDataObject;
                if (obj == null)
                {
                    throw new ResourceNotFoundException();
                }
                // Result columns are named "_" followed by the dotted address with dots turned
                // into underscores, so address 4 is read from column "_4".
                string key = "_" + 4;
                if (obj.ContainsColumn(key) && obj.TryGetValue(key, out var value))
                {
                    long classId = 0;
                    // A value that is missing or does not parse as a number gives null, and the
                    // caller keeps its original class id.
                    if (value != null && long.TryParse(value.ToString(), out classId))
                    {
                        return classId;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a list of ALL the dotted addresses given the attribute you pass in as we need to create the fat dog to get back all the data
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="partial">The partial.</param>
        /// <returns>A list of all the attributes for the partial with proper addresses.</returns>
        private static List<string> getDottedAddressListForPartial(Session session, IPartial partial)
        {
            List<string> dottedAddresses = new List<string>();
            //get the single attributes added first
            var prtlAttributeColl = partial.Attributes;

            // Shorter addresses are handled first, ordered by how many dots they contain. With
            // that order, parent addresses such as "37" land in the list before "37.31.4".
            foreach (var prtlAttribute in prtlAttributeColl.OrderBy(a => a.DataAddress.Count(d => d == '.')))
            {
                getDottedAddressesGivenAttribute(ref dottedAddresses, prtlAttribute.DataAddress);
            }

            return dottedAddresses;
        }

        private static void getDottedAddressesGivenAttribute(ref List<string> returnList, string dataAddress)
        {
            //need to add all previous addresses as well
            if (dataAddress.Contains("."))
            {
                // Every parent prefix is added before the address itself. For example, "37.31.4"
                // yields "37", then "37.31", then "37.31.4". Addresses that are already in the
                // list are skipped, so shared parents appear only once.
                string prevDataAddress = dataAddress.Substring(0, dataAddress.LastIndexOf("."));
                if (!returnList.Contains(prevDataAddress))
                {
                    getDottedAddressesGivenAttribute(ref returnList, prevDataAddress);
                }
            }

            if (!returnList.Contains(dataAddress))
            {
                returnList.Add(dataAddress);
            }
        }


        private static ObjectModel hydrateObject(OperationGetObjectDTO getObjectDTO, GenericDataObject obj)
        {
            // we have to get the class for the object and begin a recursive determination of what its attributes should be. we need to know what component
            // is used to hint at what attributes should show up only if we specify Dotted addresses.
            var wvClass = ServiceProvider.GetRequiredService<IClassProvider>()
                .FromID(getObjectDTO.Session, getObjectDTO.ClassId);

            var toReturn = new ObjectModel();

            toReturn.ObjectId = getObjectDTO.ObjectId.ToString();
            toReturn.ClassId = getObjectDTO.ClassId.ToString();
            toReturn.AttributeValues = new Dictionary<string, AttributeValueModel>();

            // A component id gives the component's definition, operations and folders. Desired
            // dotted addresses with no component mean no definition, and the address walk below is
            // used. Otherwise the class partial is used.
            if (getObjectDTO.MobileComponentId > 0)
            {
                //first need to get back the partial model so we know how to format the object
                toReturn.ObjectDefinition = PartialDefinitionHelper.FetchByMobileComponentIdAndDataAddress(getObjectDTO.Session, getObjectDTO.MobileComponentId);
                var tempProps = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(getObjectDTO.Session.DataSourceName, getObjectDTO.MobileComponentId);
                var tempFabs = ServiceProvider.GetRequiredService<IMobileFabProvider>().GetMobileFabForMobileComponentNonCache(getObjectDTO.Session.DataSourceName, getObjectDTO.MobileComponentId);
                toReturn.Operations = OperationHelper.GetOperationDictionary(getObjectDTO.Session, tempProps.Where(p => p.RmOperationId > 0), tempFabs, toReturn);
                var mobileComponents = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromMobileComponent(getObjectDTO.Session.DataSourceName, getObjectDTO.MobileComponentId, false, false).Where(x => x.ComponentType == (long)MobileComponentType.Folder);
                toReturn.FolderDefinition = OperationHelper.GetFolderDefinition(getObjectDTO.Session, mobileComponents);
                toReturn.Folders = OperationHelper.GetFolders(getObjectDTO.Session, getObjectDTO.ClassId, getObjectDTO.ObjectId, mobileComponents);
            }
            else if (getObjectDTO.AllDesiredDottedAddresses != null && getObjectDTO.AllDesiredDottedAddresses.Any())
            {
                // ok, we don't want anything.
                toReturn.ObjectDefinition = null;
            }
            else
            {
                //first need to get back the partial model so we know how to format the object if it's coming straight off a DTO
                toReturn.ObjectDefinition = PartialDefinitionHelper.FetchByClassId(getObjectDTO.Session, getObjectDTO.ClassId);
            }

            if (obj != null)
            {
                // When there is a definition, only its attributes are filled in. Keys repeated in
                // a definition would throw on Add.
                if (toReturn.ObjectDefinition != null && toReturn.ObjectDefinition.Attributes != null)
                {
                    foreach (var attrValueFromDefinition in toReturn.ObjectDefinition.Attributes)
                    {
                        //this is where we need to recursively go through this and get the objects out
                        toReturn.AttributeValues.Add(attrValueFromDefinition.Key, getAttributeValueFromDefinitionItem(getObjectDTO.Session, attrValueFromDefinition, obj, wvClass, getObjectDTO.MobileComponentId));
                    }
                }
                // ok: we don't have any component definition because we are probably displaying objects we need to discover from a filter running on a partial from a viewparner.
                // to view all the details available.we'll just pretend that we can honor all the addresses.
                else if ((toReturn.ObjectDefinition == null) && StringUtils.IsNotNullOrEmpty(getObjectDTO.DottedAddress) && (getObjectDTO.AllDesiredDottedAddresses != null) && getObjectDTO.AllDesiredDottedAddresses.Any())
                {
                    if (getObjectDTO.DottedAddress.Contains("."))
                    {
                        // Only the first segment of the address is kept as the base. For example,
                        // "12.5" becomes "12".
                        getObjectDTO.DottedAddress = getObjectDTO.DottedAddress.Split(new[] { '.' })[0];
                    }

                    var objModel = new ObjectModel();
                    objModel.ObjectId = getObjectDTO.NewRelatedObjectId.ToString();
                    objModel.ClassId = getObjectDTO.NewRelatedClassId.ToString();
                    objModel.AttributeValues = new Dictionary<string, AttributeValueModel>();

                    // get the first level of addresses the caller wants to see: they have a dottedAddress that they walked down to get here, so that'll be our base, and 
                    // we'll match all attributes to the next level only.
                    IEnumerable<string> attrAddressesAtNextLevel = getDottedAddressesAtThisLevel(getObjectDTO.DottedAddress, getObjectDTO.AllDesiredDottedAddresses);
                    string currDottedAddress = getObjectDTO.DottedAddress;
                    string attrIdFromDottedAddr = "";
                    foreach (string attrAlias in obj.ColumnNames)
                    {
                        // column names begin with an underscore. discard it.
                        string attrAliasTruncated = attrAlias.Substring(1);
                        // Column aliases drop their leading underscore and turn underscores into
                        // dots. For example, "_37_31" becomes "37.31", the same form as the
                        // desired addresses.
                        attrAliasTruncated = attrAliasTruncated.Replace("_", ".");
                        if (attrAddressesAtNextLevel.Contains(attrAliasTruncated))
                        {
                            // The full path is kept, so the alias for the next level matches the
                            // column naming. For example, base "12" and "5" give "12.5" and column
                            // "_12_5".
                            currDottedAddress = $"{getObjectDTO.DottedAddress}.{attrAliasTruncated}";
                            attrIdFromDottedAddr = currDottedAddress.Split(new[] { '.' }).Last();
                            string attrAliasForNextLevelQuery = $"_{currDottedAddress.Replace(".", "_")}";

                            object value;
                            if (!obj.TryGetValue(attrAlias, out value))
                            {
                                value = null;
                            }
                            objModel.AttributeValues.Add(attrIdFromDottedAddr,
                                getAttributeValueSimple(getObjectDTO, attrIdFromDottedAddr, obj, attrAliasForNextLevelQuery, value, currDottedAddress));
                        }
                    }

                    var attrVal = new AttributeValueModel(objModel);
                    // we always add a value at the beginning of the dotted address, because getattributeValue wants to display attributeValueForAddress.dottedaddress.attrId, and it would never exist unless we did it this way.
                    toReturn.AttributeValues.Add(getObjectDTO.DottedAddress,
                        attrVal);
                }
            }

            return toReturn;
        }

        private static AttributeValueModel getAttributeValueSimple(OperationGetObjectDTO getObjectDTO, string attrId, GenericDataObject obj, string attrAlias, object attrValue, string currDottedAddress)
        {
            long id = 0;
            // An attribute id that is not numeric, or an unknown attribute, gives a null entry in
            // the parent's dictionary.
            if (!long.TryParse(attrId, out id))
            {
                return null;
            }
            var wvAttr = ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(getObjectDTO.Session.DataSourceName, id);

            if (wvAttr == null)
            {
                return null;
            }
            else if (wvAttr.Type == AttributeType.CrossReference)
            {
                var model = new ObjectModel();
                // A null value means no object is related, so no nested lookup is made.
                model.ObjectId = attrValue == null ? null : attrValue.ToString(); //we want null if object doesn't exist.
                model.ClassId = wvAttr.RelatedClassID.ToString();
                model.AttributeValues = new Dictionary<string, AttributeValueModel>();

                long localVarLong = 0;
                if (!long.TryParse(model.ClassId, out localVarLong))
                {
                    throw new ResourceNotFoundException();
                }

                if (model.ObjectId != null)
                {
                    OperationGetObjectDTO newGetObj = new OperationGetObjectDTO(getObjectDTO.Session, model.ClassId,
                        model.ObjectId,
                        "0",
                        "", "", "", null);
                    newGetObj.AllDesiredDottedAddresses = getObjectDTO.AllDesiredDottedAddresses;

                    // Each related object is fetched separately, and the same desired addresses
                    // are passed down for deeper levels.
                    var newWVGenericDataObject = getWorkViewObject(newGetObj);

                    if (newWVGenericDataObject.ColumnNames != null && newWVGenericDataObject.ColumnNames.Count > 0)
                    {
                        IEnumerable<string> attrAddressesAtNextLevel = new List<string>();

                        if (getObjectDTO.AllDesiredDottedAddresses != null)
                        {
                            attrAddressesAtNextLevel = getDottedAddressesAtThisLevel(currDottedAddress,
                                getObjectDTO.AllDesiredDottedAddresses);
                        }

                        foreach (var attrAliasNewObj in newWVGenericDataObject.ColumnNames)
                        {
                            var attrAliasTrunc = attrAliasNewObj.Substring(1);
                            attrAliasTrunc = attrAliasTrunc.Replace("_", ".");
                            if (attrAddressesAtNextLevel.Contains(attrAliasTrunc))
                            {
                                currDottedAddress =
                                    $"{attrAlias.Substring(1).Replace("_", ".")}.{attrAliasTrunc}";
                                attrId = currDottedAddress.Split(new[] { '.' }).Last();
                                var subDtoDottedAddress =
                                    $"{newGetObj.DottedAddress}.{attrAliasTrunc}".Split(new[] { '.' }).Last();
                                var newAttrAlias = $"_{currDottedAddress.Replace(".", "_")}";
                                object value;
                                if (!newWVGenericDataObject.TryGetValue(attrAliasNewObj, out value))
                                {
                                    value = null;
                                }
                                model.AttributeValues.Add(attrId,
                                    getAttributeValueSimple(newGetObj, subDtoDottedAddress, newWVGenericDataObject,
                                        newAttrAlias, value, currDottedAddress));
                            }
                        }
                    }
                }

                return new AttributeValueModel(model);
            }
            else if (wvAttr.Type == AttributeType.Document)
            {
                //have to fetch the document model here and return it as the binary value
                DocumentModel docModel = null;

                // if there is no document, the back end implementation (DocumentModelFromPageDocument) seems to take the value and construct a URL which is off the OnBase server.
                // the result is that when the inspection workflow app on the other end uploads the file and we attempt to delete it (after storing it in the OnBase cloud), the delete fails
                // because WorkView attempts to access this external URL instead, and fail.
                // this blows through the earlier rule that if attrValue was null, we wouldn't get the component definition and no dotted addresses would be returned.
                if (attrValue != null)
                {
                    // A stored value is looked up as a document. Without one, the attribute's
                    // default document model is used, with component id 0.
                    docModel = DocumentHelper.GetDocument(getObjectDTO.Session, attrValue.ToString());
                }
                else
                {
                    // try to get the default document/image.
                    docModel = DocumentHelper.GetModelForAttr(getObjectDTO.Session, 0, currDottedAddress, wvAttr.Class);
                }

                return new AttributeValueModel(attrValue, docModel);
            }
            else //handle all other known types
            {
                // Yes/no, number and hyperlink values are passed through the attribute mask when a
                // mask exists. Otherwise the raw value is kept.
                if ((wvAttr != null) && (wvAttr.Type == AttributeType.Boolean || wvAttr.Type == AttributeType.Number || wvAttr.Type == AttributeType.Hyperlink))
                {
                    if (attrValue != null)
                    {
                        string tempValue = ModelBuilder.GetFieldDataForColumn(ServiceProvider.GetRequiredService<IAttributeMaskProvider>(), getObjectDTO.Session, wvAttr, attrAlias, obj);
                        if (tempValue != null)
                        {
                            attrValue = tempValue;
                        }
                    }
                    return new AttributeValueModel(attrValue);
                }
            }


            //default value add
            return new AttributeValueModel(attrValue);
        }

        private static AttributeValueModel getAttributeValueFromDefinitionItem(Session session, KeyValuePair<string, PartialAttributeModel> objDefItem, GenericDataObject obj, IClass wvClass, long mobileComponentId)
        {
            //cant just use the DA from the definition item as it needs to be truncated via string.join or 
            //its truncated by the class the attribute exists on?
            string columnName = "_" + objDefItem.Value.DottedAddress.Replace(".", "_");
            // A missing column returns null. The caller adds that null under the definition key as
            // it stands.
            if (obj.ContainsColumn(columnName))
            {
                object objValue;
                if (!obj.TryGetValue(columnName, out objValue))
                {
                    objValue = null;
                }

                long attributeIdFromDefinition = 0;

                if (long.TryParse(objDefItem.Value.AttributeId, out attributeIdFromDefinition))
                {
                    // The attribute is looked up on the class passed in. For nested cross
                    // references that is the related class, and the same database row is still
                    // read, because the nested columns are already in it.
                    var wvAttribute = wvClass.Attributes.Find(attributeIdFromDefinition);

                    if (wvAttribute != null && wvAttribute.Type == AttributeType.CrossReference)
                    {
                        var model = new ObjectModel();
                        model.ObjectId = objValue == null ? null : objValue.ToString();
                        model.ClassId = wvAttribute.RelatedClassID.ToString();
                        model.AttributeValues = new Dictionary<string, AttributeValueModel>();

                        long localVarLong = 0;
                        if (!long.TryParse(model.ClassId, out localVarLong))
                        {
                            throw new ResourceNotFoundException();
                        }
                        if (objDefItem.Value.Attributes != null)
                        {
                            foreach (var attr in objDefItem.Value.Attributes)
                            {
                                // pass obj in because we need the 'obj' received from the database always.
                                model.AttributeValues.Add(attr.Key,
                                    getAttributeValueFromDefinitionItem(session, attr, obj, wvAttribute.RelatedClass, mobileComponentId));
                            }
                        }

                        return new AttributeValueModel(model);
                    }
                    else if (wvAttribute != null && (wvAttribute.Type == AttributeType.Date || wvAttribute.Type == AttributeType.DateTime))
                    {
                        //we need to send back UTC through the data feed due to timezone conversions
                        //we are doing this here rather then in object value model so that we can keep the object value model
                        //view model side independent of attribute definitions. 
                        //this should be the only array we have where this is done
                        objValue = AttrValueToUTC(objValue);

                        return new AttributeValueModel(objValue);
                    }
                    else if (wvAttribute != null && wvAttribute.Type == AttributeType.Document)
                    {
                        //have to fetch the document model here and return it as the binary value
                        DocumentModel docModel = null;

                        // if there is no document, DocumentHelper.GetDocument() takes the value and constructs a URL which is off the OnBase server.
                        // the result is that when the inspection workflow app on the other end uploads the file and we attempt to delete it (after storing it in the OnBase cloud), the delete fails
                        // because WorkView attempts to access this external URL instead, and fail.
                        if (objValue != null)
                        {
                            // A stored value is looked up as a document. Without one, the default
                            // for the attribute within this component is used.
                            docModel = DocumentHelper.GetDocument(session, objValue.ToString());
                        }
                        else
                        {
                            // try to get the default document/image for the attribute
                            docModel = DocumentHelper.GetModelForAttr(session, mobileComponentId, objDefItem.Value.DottedAddress, wvClass);
                        }

                        return new AttributeValueModel(objValue, docModel);
                    }
                    else if (wvAttribute != null)
                    {
                        //handle attributes that are masked
                        if (wvAttribute.Type == AttributeType.Boolean || wvAttribute.Type == AttributeType.String || wvAttribute.Type == AttributeType.Boolean || wvAttribute.Type == AttributeType.Number || wvAttribute.Type == AttributeType.Hyperlink)
                        {
                            if (objValue != null)
                            {
                                //this will return null if there is no mask for the attribute.
                                var maskedStringValue = ModelBuilder.GetFieldDataForColumn(ServiceProvider.GetRequiredService<IAttributeMaskProvider>(), session, wvAttribute, columnName, obj);
                                if (maskedStringValue != null)
                                {
                                    objValue = maskedStringValue;
                                }
                            }

                            return new AttributeValueModel(objValue);
                        }
                    }


                    //default value add
                    return new AttributeValueModel(objValue);

                }
            }
            else
            {
                // this happens when dotted addresses reference related objects that don't have a value.
                return null;
            }

            return null; //this will return nothing if the item does not exist in the return object for some reason.
        }

        private static object AttrValueToUTC(object attrValue)
        {
            // Null becomes an empty string here, which does not parse, so it comes back as an
            // empty string.
            return AttrValueToUTC(Convert.ToString(attrValue));
        }

        // required to be internal so that operation helper's position and folder definition code 
        // can reuse the code for time conversion.
        internal static object AttrValueToUTC(string unparsedValue)
        {
            DateTime dStringAttempt;
            if (DateTime.TryParse(unparsedValue, Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.None, out dStringAttempt))
            {
                // The parsed value is treated as server-local time before conversion. For example,
                // 10:00 local on a UTC+2 server becomes 08:00 UTC.
                DateTime utcValue = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(dStringAttempt, DateTimeKind.Local));
                return utcValue;
            }
            else
            {
                // Text that does not parse as a date is returned unchanged as a string.
                return unparsedValue;
            }
        }

        private static IEnumerable<string> getDottedAddressesAtThisLevel(String addressOfRelationship = "", IEnumerable<string> allDesiredDottedAddresses = null)
        {
            // A trailing dot is added so that base "12" does not also match "123.4".
            if(StringUtils.IsNotNullOrEmpty(addressOfRelationship) && !addressOfRelationship.EndsWith("."))
            {
                addressOfRelationship += ".";
            }
            IEnumerable<string> toReturn = new List<string>();
            if (allDesiredDottedAddresses != null)
            {
                // get the desired ones with the common addressOfRelationship or all of them if we don't have a base address.
                toReturn = allDesiredDottedAddresses.Select(x => StringUtils.IsNullOrEmpty(addressOfRelationship) ? x : x.StartsWith(addressOfRelationship)? x.Substring(addressOfRelationship.Length) : "");
                // then extract the first level of the dotted address
                toReturn = toReturn.Select(x => x.Contains(".") ? x.Substring(0, x.IndexOf(".")) : x);
                // then get only the unique values
                toReturn = toReturn.Distinct();
                // finally, reject null items
                toReturn = toReturn.Where(x => !string.IsNullOrEmpty(x));
            }

            return toReturn;
        }
        #endregion PrivateMethods
    }
}
