/*
 * Counts the objects a filter returns, taken relative to the object being calculated. Execute
 * finds the filter either by numeric ID or by name in the context of the object. It then builds a
 * filter query whose base class and base object are the calculated object's, optionally adds an
 * equality constraint that ties a data address to the object's ID, and returns the query's count.
 * In validation mode it returns the default value without calling any service.
 */
using Meldanix.Common.Core;
using Meldanix.Types;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class GetFilterResultsCountFunction : Function, IObjectFunction
    {
        public GetFilterResultsCountFunction(bool forValidation = false) : base(FunctionType.GetFilterResultsCount, forValidation) { }
        public override long RequiredParameterCount => 2;
        public override object DefaultValue => 2;

        public object Execute(ISession session, IObject wvObject, bool forLiveUpdate = false, params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            var dataHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            dataHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.All);

            string filterIdentifier = functionParams[0].ToString();
            string parameterizedDottedAddress = functionParams[1].ToString();

            // Attempt to locate the filter from the filterIdentifier
            IFilter foundFilter = null;
            long foundFilterId = 0;
            // A filter identifier that parses as a long, such as "42", is looked up by ID; any
            // other text is resolved as a filter name against the session and this object.
            if (long.TryParse(filterIdentifier, out foundFilterId))
            {
                foundFilter = dataHelper.ProviderAccess.FilterProvider.FromID(session, foundFilterId, false);
            }
            else
            {
                foundFilter = dataHelper.ServiceAccess.FilterService.ResolveFilterFromContextAndFilterName(session, filterIdentifier, wvObject, null);
            }

            CreateFilterQueryProps createFilterQueryProps = new CreateFilterQueryProps(session, foundFilter);
            createFilterQueryProps.BaseClassId = wvObject.ClassID;
            createFilterQueryProps.BaseObjectId = wvObject.ID;
            var filterQuery = dataHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(createFilterQueryProps);

            if (StringUtils.IsNotNullOrEmpty(parameterizedDottedAddress))
            {
                // When the second parameter holds a data address, only results whose value at that
                // address equals this object's ID are counted; for object 1001 the constraint
                // compares the address to "1001".
                filterQuery.AddConstraint(new FilterQueryConstraintProps(parameterizedDottedAddress, wvOperator.Equal, wvObject.ID.ToString()));
            }

            // The count is returned as the query produces it, with no conversion.
            return filterQuery.ExecuteForCount();
        }
    }
}
