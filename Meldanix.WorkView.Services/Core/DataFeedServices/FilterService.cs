using Meldanix.Common;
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
    public class FilterService : Meldanix.WorkView.Services.DataFeedServices.IFilterService
    {
        /// <summary>
        /// Keep the empty constructor called always when a new instance of this class is hit in the Ioc
        /// </summary>
        public FilterService()
        {

        }

        public async Task<object> ExecuteFilterById(string filterId,
                                                    string routeUrl = "",
                                                    string mobileComponentId = "0",
                                                    bool includeConfiguration = false,
                                                    bool isTypeahead = false,
                                                    List<FilterEntryConstraintAttributeModel> userEntryConstraints = null,
                                                    string contextClassId = "0",
                                                    string contextObjectId = "0",
                                                    bool isAddToList = false)
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //get soon to be family session
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                if (session == null) { throw new InvalidSessionException("This session is not valid"); }
                //aquire licence here
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

                //convert the card id into a long
                long mobileComponentIdLong = 0;
                long.TryParse(mobileComponentId, out mobileComponentIdLong);

                //get the root mobile component if this is not the root
                long topLevelMobileComponentId = OperationHelper.GetTopLevelMobileComponentFromChildMobileComponent(session, mobileComponentIdLong);

                //parse the passed context object id
                long contextObjId = 0;
                long.TryParse(contextObjectId, out contextObjId);

                //if search bar context id is 0 or undefined, get it from the route url
                if (contextObjId == 0)
                {
                    contextObjId = OperationHelper.GetObjectIdFromRouteUrl(routeUrl);
                }

                //parse the passed context class id
                long contextClsId = 0;
                long.TryParse(contextClassId, out contextClsId);

                //if the search bar context id is 0 or undefined, get it from the mobile component
                if (contextClsId == 0)
                {
                    contextClsId = OperationHelper.GetClassIdFromMobileComponentId(session, topLevelMobileComponentId);
                }

                return OperationFilterHelper.ExecuteFilter(new FilterDTO(
                    session,
                    filterId,
                    mobileComponentIdLong,
                    contextObjId,
                    contextClsId,
                    includeConfiguration,
                    false,
                    true,
                    false)
                {
                    IsTypeahead = isTypeahead,
                    UserEntryConstraints = userEntryConstraints,
                    IsAddToList = isAddToList
                });
            });
        }

        public async Task<object> DefineById(string filterId, string mobileComponentId = "")
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //get soon to be family session
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                if (session == null) { throw new InvalidSessionException("This session is not valid"); }
                //aquire licence here
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

                //convert the id into a long
                long mobileComponentIdLong = 0;
                long.TryParse(mobileComponentId, out mobileComponentIdLong);

                //change the mobile component id into the root mobile component if its not the root
                mobileComponentIdLong = OperationHelper.GetTopLevelMobileComponentFromChildMobileComponent(session, mobileComponentIdLong);

                return OperationFilterHelper.ExecuteFilter(new FilterDTO(
                    session,
                    filterId,
                    mobileComponentIdLong,
                    0,
                    0,
                    true,
                    false,
                    false,
                    false));
            });
        }

        public async Task<object> FetchById(string filterId, string contextObjectId, string contextClassId)
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //docs aren't precise on how threading works in this context. Lets call an API
                //to make this event synchrounous to the event loop this will result in a proper
                //http 404 response being logged correctly. Otherwise the event loop completes
                //before the exception is tossed causing an unhandled exception in the logs.
                var filter = getWorkviewFilter(filterId);
                
                long objId = 0;
                long clsId = 0;
                long.TryParse(contextObjectId, out objId);
                long.TryParse(contextClassId, out clsId);
                
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                if (session == null) { throw new InvalidSessionException("This session is not valid"); }
                //always need to acquire the license first thing you do
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

                return hydrateFilterDetail(session, filter, objId, clsId);
            });
        }

        private IFilter getWorkviewFilter(string filterId)
        {
            Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
            if (session == null) { throw new InvalidSessionException("This session is not valid"); }
            //always need to acquire the license first thing you do
            ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

            long filterLong = 0;
            if (!long.TryParse(filterId, out filterLong))
            {
                throw new ResourceNotFoundException();
            }

            return getWorkviewFilter(filterLong);
        }

        private IFilter getWorkviewFilter(long filterId)
        {
            Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
            if (session == null) { throw new InvalidSessionException("This session is not valid"); }
            //always need to acquire the license first thing you do
            ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

            //get the filter from id
            var filter = ServiceProvider.GetRequiredService<WorkView.Providers.IFilterProvider>().FromID(session, filterId);
            if (filter == null)
            {
                throw new ResourceNotFoundException();
            }

            return filter;
        }

        private object hydrateFilterDetail(Meldanix.Core.Session session, IFilter filter, long contextObjectId, long contextClassId)
        {
            if (filter == null)
            {
                return null;
            }

            var detailModel = new FilterDefinitionModel(
                filter.ClassID.ToString(),
                filter.NameLocalized,
                FlagUtility.IsFlagSet(filter.Flags, FilterFlags.Direct),
                getFilterViewAttributes(session, filter),
                getUserEntryConstraints(filter),
                null);
            

            try
            {
                // Troubleshooting Service 1.3.0
                // WP-18722: Vendor Function Access: API and license should return security message
                OperationFilterHelper.HasAccessToFilter(session, filter.ID.ToString());
            }
            catch (Exception exception)
            {
                detailModel.Exception = new ExceptionModel(WorkView.ExceptionType.Message, exception.Message);
            }

            return detailModel;

        }

        private List<FilterEntryConstraintAttributeModel> getUserEntryConstraints(IFilter filter)
        {
            List<FilterEntryConstraintAttributeModel> list = new List<FilterEntryConstraintAttributeModel>();
            foreach (var item in filter.EntryAttributes)
            {
                var model = new FilterEntryConstraintAttributeModel(
                             AttributeHelper.GetDataFeedAttributeFromWVAttribute(
                                ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(
                                    filter.DataSourceName,
                                    filter.Class,
                                    item.DataAddress).GetLastAttribute()
                                ),
                             null);

                model.Operator = (wvOperator)item.Operator;
                model.DisplayName = item.PromptStringLocalized;
                list.Add(model);
            }

            return list;
        }

        private System.Collections.Generic.IDictionary<string, PartialAttributeModel> getFilterViewAttributes(Meldanix.Core.Session session, IFilter filter)
        {
            return PartialDefinitionHelper.FetchPartialByFilterId(session, filter.ID).Attributes;
        }

    }
}
