using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.OWIN.Core.Diagnostics;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.WorkView.Services.DataFeedServices;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Services.Core.DataFeedServices
{
    /// <summary>
    /// Thin async facade over the operation, filter and object helpers. Every public method repeats
    /// the same order: resolve the session, check it, acquire a license, then delegate.
    /// </summary>
    public class OperationService : IOperationService
    {
        /// <summary>
        /// Inits the OperationService
        /// </summary>
        public OperationService()
        {

        }

        /// <summary>
        /// Executes an operation by ID
        /// </summary>
        /// <param name="operationId">The id of the operation</param>
        /// <param name="contextObjectId">The context object ID</param>
        /// <param name="contextClassId">The context class ID</param>
        /// <param name="attributeValues">The attribute values used for context</param>
        /// <param name="contextFilterId">The id of the filter if the filter exists as context</param>
        /// <param name="contextParentObjectId">The parent object ID if it exists as context</param>
        /// <param name="contextParentClassId">The parent class ID if it exists as context</param>
        /// <param name="routeUrl">The route of the current UI</param>
        /// <param name="selectedObjects">The selected objects if any</param>
        /// <param name="includeConfiguration">True to include the configuration passed in the model</param>
        /// <param name="preventTransition">True if the environment is wev and should prevent transition</param>
        /// <param name="lookupDottedAddress">If executing a lookup, this is the dotted address</param>
        /// <param name="value">If executing a lookup, this is the search text</param>
        /// <param name="isTypeahead">True if the lookup is a typeahead control</param>
        /// <param name="parentValue">The parent value of the selector if given</param>
        /// <param name="search">The search filter</param>
        /// <param name="isAddToList">True if the item is being added to a list</param>
        /// <param name="contextMobileComponentId">The mobile component ID if given</param>
        /// <returns>An operation model with the execution results</returns>
        public async Task<object> ExecuteById(string operationId, string contextObjectId, string contextClassId, IDictionary<string, AttributeValueModel> attributeValues, string contextFilterId, string contextParentObjectId, string contextParentClassId, string routeUrl, IEnumerable<Tuple<string, string>> selectedObjects, bool includeConfiguration, bool preventTransition = false, string lookupDottedAddress = null, string value = null, bool isTypeahead = false, string parentValue = null, string search = null, bool isAddToList = false, string contextMobileComponentId = null)
        {
            // The helpers are synchronous, so the work is pushed onto a pool thread to give
            // callers the async signature they expect.
            return await Task.Run(() =>
            {
                // This runs inside the task. On .NET Framework, Thread.CurrentPrincipal flows with
                // the execution context, so the caller's principal is still visible here.
                var session = Thread.CurrentPrincipal.GetSessionFromPrincipal();

                // Verify a session is set for the service provider
                if (session == null)
                {
                    // Nothing below may run without a session, because every helper call and
                    // license check takes it.
                    throw new InvalidSessionException("This session is not valid");
                }

                // The license is acquired before any parsing or helper call, so an unlicensed
                // session never reaches the business objects.
                var licenseManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILicenseManager>();
                licenseManager.AcquireLicense(session, false);

                long contextInstID = 0, contextClassID = 0, contextParentInstID = 0, contextParentClassID = 0, contextFilterID = 0;

                // TryParse leaves the out value at 0 when parsing fails. A null, empty or
                // non-numeric id therefore reaches the helper as 0 instead of throwing.
                long.TryParse(contextParentObjectId, out contextParentInstID);
                long.TryParse(contextParentClassId, out contextParentClassID);
                long.TryParse(contextObjectId, out contextInstID);
                long.TryParse(contextClassId, out contextClassID);
                long.TryParse(contextFilterId, out contextFilterID);

                // Throws ResourceNotFoundException when the id is not numeric or no operation
                // matches, before anything executes.
                var operation = getOperation(session, operationId);
                var executionResult = Helpers.OperationHelper.ExecuteOperation(new DTOs.OperationDTO()
                {
                    Session = session,
                    Operation = operation,
                    ContextObjectId = contextInstID,
                    ContextClassId = contextClassID,
                    AttributeValues = attributeValues,
                    ContextFilterId = contextFilterID,
                    ContextParentObjectId = contextParentInstID,
                    ContextParentClassId = contextParentClassID,
                    RouteUrl = routeUrl,
                    SelectedObjects = selectedObjects,
                    IncludeConfiguration = includeConfiguration,
                    PreventTransition = preventTransition,
                    LookupDottedAddress = lookupDottedAddress,
                    LookupValue = value,
                    IsTypeahead = isTypeahead,
                    ParentValue = parentValue,
                    Search = search,
                    IsAddToList = isAddToList,
                    ContextMobileComponentId = contextMobileComponentId
                });

                return Task.FromResult<object>(executionResult);
            });
        }

        /// <summary>
        /// Executes a filter by ID
        /// </summary>
        /// <param name="filterId">The configured filter ID</param>
        /// <param name="contextObjectId">The object context ID</param>
        /// <param name="contextClassId">The class ID</param>
        /// <param name="includeConfiguration">True to include the filter configuration</param>
        /// <param name="userEntryConstraints">Contains userEntryConstraint values</param>
        /// <param name="isAddToList">True if the item is being added to a list</param>
        /// <returns>A filter model with the filter results</returns>
        public async Task<object> ExecuteFilterById(string filterId, string contextObjectId, string contextClassId, bool includeConfiguration = false, List<FilterEntryConstraintAttributeModel> userEntryConstraints = null, bool isAddToList = false)
        {
            return await Task.Run(() =>
            {
                var session = Thread.CurrentPrincipal.GetSessionFromPrincipal();

                // Verify a session is set for the service provider
                if (session == null)
                {
                    throw new InvalidSessionException("This session is not valid");
                }

                var licenseManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILicenseManager>();
                licenseManager.AcquireLicense(session, false);

                long contextInstID = 0, contextClassID = 0;

                long.TryParse(contextObjectId, out contextInstID);
                long.TryParse(contextClassId, out contextClassID);

                // The filter id goes through as the raw string. Only the context ids are parsed,
                // and they fall back to 0 on bad input.
                return Helpers.OperationFilterHelper.ExecuteFilter(new DTOs.FilterDTO()
                {
                    Session = session,
                    FilterId = filterId,
                    ContextObjectId = contextInstID,
                    ContextClassId = contextClassID,
                    IncludeConfiguration = includeConfiguration,
                    UserEntryConstraints = userEntryConstraints,
                    IsAddToList = isAddToList
                });
            });
        }

        /// <summary>
        /// Gets an object
        /// </summary>
        /// <param name="contextObjectId">The object ID</param>
        /// <param name="contextClassId">The class ID</param>
        /// <returns>An object model</returns>
        public async Task<object> GetObject(string contextObjectId, string contextClassId)
        {
            return await Task.Run(() =>
            {
                var session = Thread.CurrentPrincipal.GetSessionFromPrincipal();

                // Verify a session is set for the service provider
                if (session == null)
                {
                    throw new InvalidSessionException("This session is not valid");
                }

               
                var licenseManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILicenseManager>();
                licenseManager.AcquireLicense(session, false);

                // Only class and object id come from the caller. The "0", the empty strings and
                // the null fill the slots that GetObjectWithNewRelatedObject uses for a related
                // item and desired addresses.
                var obj = Helpers.OperationObjectHelper.GetObject(new DTOs.OperationGetObjectDTO(session, contextClassId, contextObjectId, "0", "", "", "", null));
                return obj;
            });
        }

        /// <summary>
        /// Gets an object with a newly attached related item.
        /// </summary>
        /// <param name="id">The object ID</param>
        /// <param name="classId">The class ID</param>
        /// <param name="dottedAddress">The dotted address of the related item</param>
        /// <param name="newRelatedObjectId">The object ID of the newly created relation items</param>
        /// <param name="newRelatedClassId">The class ID of the newly related item</param>
        /// <param name="allDesiredDottedAddresses">All the dotted addresses desired on the model</param>
        /// <returns>An object model with the requested objects and elements</returns>
        public async Task<object> GetObjectWithNewRelatedObject(string id, string classId, string dottedAddress, string newRelatedObjectId, string newRelatedClassId, IEnumerable<string> allDesiredDottedAddresses)
        {
            return await Task.Run(() =>
            {
                var session = Thread.CurrentPrincipal.GetSessionFromPrincipal();

                // Verify a session is set for the service provider
                if (session == null)
                {
                    throw new InvalidSessionException("This session is not valid");
                }


                var licenseManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILicenseManager>();
                licenseManager.AcquireLicense(session, false);

                // The same DTO shape as GetObject, but here the related-item slots carry the
                // dotted address, the new related ids and the requested addresses.
                var obj = Helpers.OperationObjectHelper.GetObjectWithNewRelatedObject(new DTOs.OperationGetObjectDTO(session, classId, id, "0", dottedAddress, newRelatedObjectId, newRelatedClassId, allDesiredDottedAddresses));
                return obj;
            });
        }

        /// <summary>
        /// Saves an objectby ID
        /// </summary>
        /// <param name="contextObjectId">The object ID</param>
        /// <param name="contextClassId">The class ID</param>
        /// <param name="attributeValues">The attribute values used for context</param>
        /// <returns>True on save success</returns>
        public async Task<object> SaveObject(string contextObjectId, string contextClassId, IDictionary<string, AttributeValueModel> attributeValues)
        {
            return await Task.Run(() =>
            {
                var session = Thread.CurrentPrincipal.GetSessionFromPrincipal();

                // Verify a session is set for the service provider
                if (session == null)
                {
                    throw new InvalidSessionException("This session is not valid");
                }

                var licenseManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILicenseManager>();
                licenseManager.AcquireLicense(session, false);

                // The two "0" values fill fixed DTO slots. The caller's ids and attribute values
                // are passed as raw strings.
                var obj = Helpers.OperationObjectHelper.SaveObject(new DTOs.OperationSaveObjectDTO(session, contextClassId, contextObjectId, attributeValues, "0", "0"));
                return obj;
            });
        }

        /// <summary>
        /// Creates an object
        /// </summary>
        /// <param name="contextClassId">The class ID</param>
        /// <param name="attributeValues">The attribute values used for context</param>
        /// <param name="contextFilterId">The id of the filter if the filter exists as context</param>
        /// <param name="contextParentObjectId">The parent object ID if it exists as context</param>
        /// <param name="contextParentClassId">The parent class ID if it exists as context</param>
        /// <returns>The object ID of the newly created object</returns>
        public async Task<object> CreateObject(string contextClassId, IDictionary<string, AttributeValueModel> attributeValues, string contextFilterId, string contextParentObjectId, string contextParentClassId)
        {
            return await Task.Run(() =>
            {
                var session = Thread.CurrentPrincipal.GetSessionFromPrincipal();

                // Verify a session is set for the service provider
                if (session == null)
                {
                    throw new InvalidSessionException("This session is not valid");
                }

                var licenseManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILicenseManager>();
                licenseManager.AcquireLicense(session, false);

                long contextClassID = 0, contextParentObjectID = 0, contextParentClassID = 0, contextFilterID = 0;

                long.TryParse(contextParentObjectId, out contextParentObjectID);
                long.TryParse(contextParentClassId, out contextParentClassID);
                long.TryParse(contextClassId, out contextClassID);
                long.TryParse(contextFilterId, out contextFilterID);


                // The DTO receives the caller's original strings for class, filter and parent.
                var obj = Helpers.OperationObjectHelper.CreateObject(new DTOs.OperationCreateObjectDTO()
                {
                    Session = session,
                    ContextClassId = contextClassId,
                    AttributeValues = attributeValues,
                    FilterId = contextFilterId,
                    ContextParentObjectId = contextParentObjectId,
                    ContextParentClassId = contextParentClassId
                });
                return obj;
            });
        }

        /// <summary>
        /// Deletes an object
        /// </summary>
        /// <param name="contextObjectId">The object ID</param>
        /// <param name="contextClassId">The class ID</param>
        /// <returns>A success model, or an error model if the delete failed</returns>
        public async Task<object> DeleteObject(string contextObjectId, string contextClassId)
        {
            return await Task.Run(() =>
            {
                var session = Thread.CurrentPrincipal.GetSessionFromPrincipal();

                // Verify a session is set for the service provider
                if (session == null)
                {
                    throw new InvalidSessionException("This session is not valid");
                }

                var licenseManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<ILicenseManager>();
                licenseManager.AcquireLicense(session, false);

                var obj = Helpers.OperationObjectHelper.DeleteObject(new DTOs.OperationDeleteObjectDTO()
                {
                    Session = session,
                    ClassId = contextClassId,
                    ObjectId = contextObjectId
                });

                // The helper may return a plain bool or an already-built model. Only a bool is
                // mapped, to a success or error model; any other result is returned unchanged.
                if(obj is bool)
                {
                    if((bool)obj)
                    {
                        obj = new OperationSuccessModel();
                    }
                    else
                    {
                        // The "0" passed here is the error model's first argument.
                        obj = new OperationErrorModel("0", "The delete operation was not successful.");
                    }
                }
                return obj;
            });
        }

        /// <summary>
        /// Gets the opeartion by ID
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="operationId">The operation ID</param>
        /// <returns>The operation</returns>
        private static IOperation getOperation(Session session, string operationId)
        {
            // Resolves an operation for the session's data source. Both a non-numeric id and an
            // unknown id produce the same not-found exception, so the client cannot tell them
            // apart.
            long opId = 0;

            if (!long.TryParse(operationId, out opId))
            {
                throw new ResourceNotFoundException();
            }

            var provider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IOperationProvider>();
            var op = provider.FromID(session.DataSourceName, opId);

            if (op == null)
            {
                throw new ResourceNotFoundException();
            }

            return op;
        }
    }
}
