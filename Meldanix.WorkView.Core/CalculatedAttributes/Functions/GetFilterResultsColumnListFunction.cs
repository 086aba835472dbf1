using Meldanix.Common.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Internal;
using System;
using System.Text;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Execute a filter, using the key of this object as the filter's base object.  Then,
    /// return the instances of the specified attribute in a list, joined by the value of the JoinOn parameter.
    /// </summary>
    class GetFilterResultsColumnListFunction : Function, IObjectFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public GetFilterResultsColumnListFunction(bool forValidation = false) : base(FunctionType.GetFilterResultsColumnList, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 4;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => "result1, result2, result3";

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
            // Validation returns a sample list and runs no filter.
            if (ForValidation) { return DefaultValue; }

            IDataObjectHelper dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            ISessionDiagnosticsHelper sessionLoggingHelper = dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Filters);

            // The parameters are filter name or ID, column, optional attribute constrained to this
            // object's ID, and separator. Any null parameter throws here.
            string FilterNameOrId = functionParams[0].ToString();
            string ColumnName = functionParams[1].ToString();
            string WhereClauseAttribute = functionParams[2].ToString();
            string JoinOn = functionParams[3].ToString();

            // An empty column name throws at the index. A leading digit is only logged. The logged
            // text names FirstFilterResultColumn.
            if (char.IsNumber(ColumnName[0]))
            {
                sessionLoggingHelper.WriteToLog(SessionLoggingLevel.Exception, () => $"Paramter #2 calling function FirstFilterResultColumn starts with a digit - was the string value quoted?");
            }

            IFilter Filter = null;
            long FilterID = 0;
            // All-numeric text is taken as a filter ID. Any other text is resolved as a name in
            // the object's context.
            if (long.TryParse(FilterNameOrId, out FilterID))
            {
                Filter = dataObjectHelper.ProviderAccess.FilterProvider.FromID(session, FilterID);
            }
            else
            {
                Filter = dataObjectHelper.ServiceAccess.FilterService.ResolveFilterFromContextAndFilterName(session, FilterNameOrId, wvObject);
            }
            // An unknown filter throws before the query is built.
            if (Filter == null) { throw new Exception("GetFilterResultsColumnList: Named filter not found: " + FilterNameOrId); }

            CreateFilterQueryProps filterQueryProps = new CreateFilterQueryProps(session, Filter);
            // The calling object is the filter's base object.
            filterQueryProps.BaseClassId = wvObject.ClassID;
            filterQueryProps.BaseObjectId = wvObject.ID;
            IFilterQuery SearchCriteria = dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(filterQueryProps);

            // When given, this adds "attribute equals this object's ID" on top of the filter's
            // constraints.
            if (StringUtils.IsNotNullOrEmpty(WhereClauseAttribute))
            {
                SearchCriteria.AddConstraint(new FilterQueryConstraintProps(WhereClauseAttribute, wvOperator.Equal, wvObject.ID.ToString()));
            }

            StringBuilder ResultBuffer = new StringBuilder(1000);

            // Composite-key objectid handling is decided once, outside the row loop.
            bool IsObjectId = ColumnName.Equals("objectid", StringComparison.InvariantCultureIgnoreCase);
            bool UseCompositeID = (IsObjectId && Filter.Class.HasCompositeKey);

            //Execute the search and iterate through the results
            IViewData ViewData = null;
            // -1 reads every matching row, so the output length grows with the result count.
            IQueryResults Results = SearchCriteria.Execute(-1);
            while ((ViewData = Results.GetNextViewData()) != null)
            {
                string DesiredFieldName = ViewData.GetFieldValueBy(ColumnName, "");
                if (UseCompositeID)
                {
                    // For composite-key classes the objectid column reads "0", so the ID is taken
                    // from the loaded object.
                    if (IsObjectId && DesiredFieldName != null && DesiredFieldName == "0")
                    {
                        DesiredFieldName = ViewData.GetObject(GetObjectFlags.WithPrimaryUniqueIdentifiersOnly).ID.ToString();
                    }
                }
                // Every value is followed by the separator, and the trailing one is trimmed
                // afterwards.
                ResultBuffer.Append(DesiredFieldName + JoinOn);
            }

            // This drops the trailing separator, for example "a, b, " becomes "a, b". With no rows
            // the result is "". If every value is empty, the separators remain and the content is
            // less than or equal to one separator length, so the last separator stays.
            if (ResultBuffer.Length > JoinOn.Length) { ResultBuffer.Length -= JoinOn.Length; }

            return ResultBuffer.ToString();
        }
    }
}
