using Meldanix.Common.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Execute a filter, using the key of this object as the filter's base object.  Then,
    /// return the first instance of the specified attribute in the
    /// result set. If there are not matching results, return "".
    /// </summary>
    class FirstFilterResultColumnFunction : Function, IObjectFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public FirstFilterResultColumnFunction(bool forValidation = false) : base(FunctionType.FirstFilterResultColumn, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 3;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => "test";

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="session">The session requesting the function be executed.</param>
        /// <param name="wvObject">The object the function's equation resides on.</param>
        /// <param name="forLiveUpdate">Indicates if the function is being executed within a live update function.</param>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(ISession session, IObject wvObject, bool forLiveUpdate = false, params object[] functionParams)
        {
            // Validation returns placeholder text and runs no filter.
            if (ForValidation) { return DefaultValue; }

            IDataObjectHelper dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            ISessionDiagnosticsHelper sessionLoggingHelper = dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Filters);

            // The parameters are filter name or ID, column to return, and an optional attribute
            // constrained to this object's ID. A null parameter throws here.
            string FilterNameOrId = functionParams[0].ToString();
            string ColumnName = functionParams[1].ToString();
            string WhereClauseAttribute = functionParams[2].ToString();
            // An empty column name throws here at the index. A leading digit is only logged.
            if (char.IsNumber(ColumnName[0]))
            {
                sessionLoggingHelper.WriteToLog(SessionLoggingLevel.Exception, () => $"Paramter #2 calling function FirstFilterResultColumn starts with a digit - was the string value quoted?");
            }

            IFilter Filter = null;
            long FilterID = 0;
            // All-numeric text is treated as a filter ID. Any other text is resolved as a filter
            // name in the object's context.
            if (long.TryParse(FilterNameOrId, out FilterID))
            {
                Filter = dataObjectHelper.ProviderAccess.FilterProvider.FromID(session, FilterID);
            }
            else
            {
                Filter = dataObjectHelper.ServiceAccess.FilterService.ResolveFilterFromContextAndFilterName(session, FilterNameOrId, wvObject);
            }

            CreateFilterQueryProps props = new CreateFilterQueryProps(session, Filter);
            // The calling object is the filter's base object, so the filter's own context
            // constraints bind to it.
            props.BaseClassId = wvObject.ClassID;
            props.BaseObjectId = wvObject.ID;
            IFilterQuery SearchCriteria = dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(props);

            // When given, this adds "attribute equals this object's ID" on top of the filter's own
            // constraints.
            if (StringUtils.IsNotNullOrEmpty(WhereClauseAttribute))
            {
                SearchCriteria.AddConstraint(new FilterQueryConstraintProps(WhereClauseAttribute, wvOperator.Equal, wvObject.ID.ToString()));
            }

            // Only one row is requested, so "first" follows the filter's own sort order.
            IViewData ViewData = SearchCriteria.Execute(1).GetNextViewData();
            if (ViewData == null)
            {
                // No matching rows gives an empty string, not null.
                return "";
            }

            string DesiredFieldName = ViewData.GetFieldValueBy(ColumnName, "");
            // For composite-key classes the objectid column reads "0", so the ID is taken from the
            // loaded object instead.
            if (Filter.Class.HasCompositeKey && ColumnName.Equals("objectid", StringComparison.InvariantCultureIgnoreCase) &&
                DesiredFieldName != null && DesiredFieldName == "0")
            {
                DesiredFieldName = ViewData.GetObject(GetObjectFlags.WithPrimaryUniqueIdentifiersOnly).ID.ToString();
            }

            return DesiredFieldName;
        }
    }
}
