/*
 * Supplies workflow expression functions for business-day arithmetic, user and group login checks,
 * and keyword dataset membership. AddToLanguageDefinition hands this singleton to
 * IExpressionUtils.AddFunctions. CreateContext builds a ContextImpl holding a session and a
 * business calendar, and each function later takes that context back from its IEvaluateContext.
 * Every function first returns a typed placeholder in Check and Preview modes. Otherwise it
 * unwraps its arguments, traces the call with its result or a message, and returns null or false
 * when input or the calendar is missing.
 */
using System;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Expressions;
using Meldanix.Expressions.Attributes;
using Meldanix.StateStore.Abstractions;
using Meldanix.ServiceModel;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using BusinessCalendar = Meldanix.Core.BusinessCalendars.BusinessCalendar;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Expressions.LanguageExtensions
{
    /// <summary>
    /// Workflow functions language extension
    /// </summary>
    public class WFFunctionsLanguageExtension : ILanguageExtension
    {
        /// <summary>
        /// Instance of this class
        /// </summary>
        public static readonly WFFunctionsLanguageExtension Instance = new WFFunctionsLanguageExtension();

        /// <summary>
        /// Only AddToLanguageDefinition reads this field; the function bodies resolve their own
        /// IExpressionUtils from ServiceProvider on each call.
        /// </summary>
        private readonly IExpressionUtils _expressionUtils;

        private WFFunctionsLanguageExtension()
        {
            // This runs once, while the static Instance field is initialized; if the service
            // cannot be resolved, the exception surfaces as a TypeInitializationException on first
            // access to WFFunctionsLanguageExtension.
            _expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
        }

        #region public members
        /// <summary>
        /// Called to add the language extension's module to the language definition
        /// </summary>
        /// <param name="langDef"></param>
        public void AddToLanguageDefinition( ILanguageDefinition langDef )
        {
            Guard.DoNotVerify( langDef );
            // Registration is delegated to IExpressionUtils, with this singleton passed as the
            // object whose functions are added.
            _expressionUtils.AddFunctions( langDef, this );
        }

        /// <summary>
        /// Create context for the module
        /// </summary>
        /// <param name="session">Session to be added in the language extension</param>
        /// <param name="calendar">Business calendar to be used for computing languages functions</param>
        /// <returns>created module context</returns>
        public IModuleEvaluateContext CreateContext( Session session, IBusinessCalendar calendar )
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(calendar);
            // A new context is built per call, and a null session or calendar is accepted here. A
            // null calendar later makes the business-day functions trace a message and return
            // null.
            return new ContextImpl( session, calendar );
        }
        #endregion

        #region Functions

        /// <summary>
        /// Add business days to a date and returns the final date.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="functionName"></param>
        /// <param name="args"></param>
        /// <returns>The resulting date.</returns>
        [Function("STR_EXPR_ADDBUSINESSDAYS_FUNC_DESC")]
        [FunctionParameter("Date")]
        [FunctionParameter("Days")]
        public object AddBusinessDays(IEvaluateContext context, string functionName, object[] args)
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(functionName);
            Guard.DoNotVerify(args);

            // No context or arguments are read in these modes; the current time is returned only
            // so the expression sees a date-typed result.
            if( context.Mode == EvaluatorMode.Check || context.Mode == EvaluatorMode.Preview )
            {
                return DateTime.Now;
            }

            // Normal evaluation requires a ContextImpl from CreateContext; without one, a plain
            // Exception stops the evaluation.
            ContextImpl contextImpl = context.GetContext<ContextImpl>() ?? throw new Exception("Workflow function context was not specified");

            IExpressionUtils expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
            // The date is turned into a string even when it arrives as a DateTime, so
            // TryConvertToDateTime always parses it back with DateTime.TryParse.
            object date = Convert.ToString( expressionUtils.HandleArrayValue( args[ 0 ] ) );
            int days = OnBaseUtility.ConvertToInt32( expressionUtils.HandleArrayValue( args[ 1 ] ) );

            // The calendar is checked only after both arguments are converted, so a days argument
            // that cannot be converted fails before this check.
            if( contextImpl.Calendar == null )
            {
                expressionUtils.TraceFunctionCallWithMessage( context, functionName, "Business calendar is not available", null, date, days );
                return null;
            }
            else
            {
                if( !TryConvertToDateTime( date, out DateTime dateTime ) )
                {
                    expressionUtils.TraceFunctionCallWithMessage( context, functionName, "Invalid date specified", null, date, days );
                    return null;
                }
                object result = null;
                // The sign picks the direction: days = 5 calls DateAfterBusinessDays(date, 5),
                // while days = -3 calls DateBeforeBusinessDays(date, 3). Zero goes to
                // DateAfterBusinessDays.
                if (days >= 0)
                {
                    result = contextImpl.Calendar.DateAfterBusinessDays(dateTime, days);
                }
                else
                {
                    result = contextImpl.Calendar.DateBeforeBusinessDays(dateTime, -days);
                }

                expressionUtils.TraceFunctionCall( context, functionName, result, dateTime, days );
                return result;
            }
        }

        /// <summary>
        /// Returns the number of business days between a start date and end date (both inclusive).
        /// <br/>
        /// A negative value is returned if the start date is later than the end date.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="functionName"></param>
        /// <param name="args"></param>
        /// <returns>the number of business days between the dates</returns>
        [Function("STR_EXPR_BUSINESSDAYSDIFF_FUNC_DESC")]
        [FunctionParameter("StartDate")]
        [FunctionParameter("EndDate")]
        public object BusinessDaysDiff(IEvaluateContext context, string functionName, object[] args)
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(functionName);
            Guard.DoNotVerify(args);

            // This function returns an int in normal mode, and in Check and Preview modes it
            // returns an int placeholder.
            if (context.Mode == EvaluatorMode.Check || context.Mode == EvaluatorMode.Preview)
            {
                return 0;
            }

            // Like the other functions, normal-mode evaluation fails with an exception when no
            // ContextImpl was registered on the evaluate context.
            ContextImpl contextImpl = context.GetContext<ContextImpl>() ?? throw new Exception("Workflow function context was not specified");

            IExpressionUtils expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
            var dateObj = expressionUtils.HandleArrayValue(args[ 0 ]);
            var endDateObj = expressionUtils.HandleArrayValue(args[ 1 ]);
            if (contextImpl.Calendar == null)
            {
                expressionUtils.TraceFunctionCallWithMessage(context, functionName, "Business calendar is not available", null, dateObj, endDateObj);
                return null;
            }

            // The || short-circuits, so the end date is not parsed when the start date already
            // fails; both failures give the same null result and message.
            if (!TryConvertToDateTime(dateObj, out DateTime date) || !TryConvertToDateTime(endDateObj, out DateTime endDate))
            {
                expressionUtils.TraceFunctionCallWithMessage(context, functionName, "Invalid date specified", null, dateObj, endDateObj);
                return null;
            }


            int businessDays;
            // Counting needs the concrete BusinessCalendar type, so any other IBusinessCalendar
            // implementation throws InvalidCastException here.
            BusinessCalendar BusinessCalendar = (BusinessCalendar)contextImpl.Calendar;
            // Equal dates take the first branch. Example: start on the 5th and end on the 1st
            // counts the 1st through the 5th inclusive, then negates that count.
            if (endDate >= date)
            {
                // Only the date parts are passed, so the times of day on either argument never
                // change the count.
                businessDays = BusinessCalendar.GetBusinessDaysCountIncludingStartDay(date.Date, endDate.Date);
            }
            else
            {
                businessDays = -BusinessCalendar.GetBusinessDaysCountIncludingStartDay(endDate.Date, date.Date);
            }

            expressionUtils.TraceFunctionCall(context, functionName, businessDays, date, endDate);
            return businessDays;
        }

        /// <summary>
        /// Checks whether the date is a business day
        /// </summary>
        /// <param name="context"></param>
        /// <param name="functionName"></param>
        /// <param name="args"></param>
        /// <returns>true if the date is a business day; false otherwise</returns>
        [Function("STR_EXPR_ISBUSINESSDAY_FUNC_DESC")]
        [FunctionParameter("Date")]
        public object IsBusinessDay(IEvaluateContext context, string functionName, object[] args)
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(functionName);
            Guard.DoNotVerify(args);

            if( context.Mode == EvaluatorMode.Check || context.Mode == EvaluatorMode.Preview )
            {
                // False is the Boolean placeholder for Check and Preview modes, so a caller cannot
                // tell it from a real non-business day there.
                return false;
            }

            ContextImpl contextImpl = context.GetContext<ContextImpl>() ?? throw new Exception("Workflow function context was not specified");

            IExpressionUtils expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
            var dateObj = expressionUtils.HandleArrayValue( args[ 0 ] );
            if( contextImpl.Calendar == null )
            {
                expressionUtils.TraceFunctionCallWithMessage( context, functionName, "Business calendar is not available", null, dateObj );
                return null;
            }

            if(!TryConvertToDateTime( dateObj, out DateTime date ) )
            {
                expressionUtils.TraceFunctionCallWithMessage( context, functionName, "Invalid date specified", null, dateObj );
                return null;
            }

            // The full DateTime, time of day included, goes to the calendar, while the trace
            // records the unconverted argument.
            bool isBusinessDay = contextImpl.Calendar.IsBusinessDay( date);
            expressionUtils.TraceFunctionCall( context, functionName, isBusinessDay, dateObj );
            return isBusinessDay;
        }

        /// <summary>
        /// Checks whether the user is logged in
        /// </summary>
        /// <param name="context"></param>
        /// <param name="functionName"></param>
        /// <param name="args"></param>
        /// <returns>true if user is logged in; false otherwise</returns>
        [Function("STR_EXPR_ISUSERLOGGEDIN_FUNC_DESC")]
        [FunctionParameter("UserName")]
        public object IsUserLoggedIn(IEvaluateContext context, string functionName, object[] args)
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(functionName);
            Guard.DoNotVerify(args);

            if( context.Mode == EvaluatorMode.Check || context.Mode == EvaluatorMode.Preview )
            {
                return false;
            }

            ContextImpl contextImpl = context.GetContext<ContextImpl>() ?? throw new Exception("Workflow function context was not specified");

            IExpressionUtils expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
            // Unlike the date functions, the argument is not passed through HandleArrayValue
            // before being converted to a string.
            string name = Convert.ToString( args[ 0 ] );
            // A missing or blank name returns false rather than null, so callers always get a
            // Boolean from this function.
            if( string.IsNullOrWhiteSpace( name ) )
            {
                expressionUtils.TraceFunctionCallWithMessage( context, functionName, "User name was not specified", false, name );
                return false;
            }

            // The user counts as logged in when the cached logged-in user list of the context
            // session finds an entry for that name.
            var loggedIn = CachedUserInfoProvider.GetLoggedInUsers( contextImpl.Session ).Find( name ) != null;
            expressionUtils.TraceFunctionCall( context, functionName, loggedIn, name );
            return loggedIn;
        }

        /// <summary>
        /// Checks whether the user group has logged in users
        /// </summary>
        /// <param name="context"></param>
        /// <param name="functionName"></param>
        /// <param name="args"></param>
        /// <returns>true if users are logged in; false otherwise</returns>
        [Function("STR_EXPR_ISGROUPLOGGEDIN_FUNC_DESC")]
        [FunctionParameter("UserGroupName")]
        public object IsGroupLoggedIn(IEvaluateContext context, string functionName, object[] args)
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(functionName);
            Guard.DoNotVerify(args);

            if( context.Mode == EvaluatorMode.Check || context.Mode == EvaluatorMode.Preview )
            {
                return false;
            }

            ContextImpl contextImpl = context.GetContext<ContextImpl>() ?? throw new Exception("Workflow function context was not specified");

            IExpressionUtils expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
            string name = Convert.ToString( args[ 0 ] );
            if( string.IsNullOrWhiteSpace( name ) )
            {
                expressionUtils.TraceFunctionCallWithMessage( context, functionName, "User group name was not specified", false, name );
                return false;
            }
            // The group is looked up by name among the user groups of the session's data source; a
            // null result leads to the message branch below.
            UserGroup group = UserGroup.GetUserGroups(contextImpl.Session.DataSourceName).Find(name);
            bool loggedIn = false;
            if (group != null)
            {
                UserList userList = group.GetUsers( contextImpl.Session );
                UserInfoList loggedInUsers = CachedUserInfoProvider.GetLoggedInUsers( contextImpl.Session );
                // The scan stops at the first member found in the logged-in list, so a group with
                // no users, or none logged in, yields false.
                foreach( var user in userList )
                {
                    if( loggedInUsers.Find( user.ID ) != null )
                    {
                        loggedIn = true;
                        break;
                    }
                }
                expressionUtils.TraceFunctionCall( context, functionName, loggedIn, name );
            }
            else
            {
                // An unknown group name still returns false, but the trace carries a message
                // instead of a plain function-call record.
                expressionUtils.TraceFunctionCallWithMessage( context, functionName, "User group name does not exist", loggedIn, name );
            }
            return loggedIn;
        }

        /// <summary>
        /// Checks if the data set contains the value
        /// </summary>
        /// <param name="context"></param>
        /// <param name="functionName"></param>
        /// <param name="args"></param>
        /// <returns>true if value is contained in the dataset; false otherwise</returns>
        [Function("STR_EXPR_ISINDATASET_FUNC_DESC")]
        [FunctionParameter("KeywordName")]
        [FunctionParameter("Value")]
        public object IsInDataSet(IEvaluateContext context, string functionName, object[] args)
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(functionName);
            Guard.DoNotVerify(args);

            // Delegates with IgnoreCase fixed to false, so the comparison is case-sensitive; only
            // the first two arguments are read.
            return IsInDataSetEx(context, functionName, new object[] { args[0], args[1], false});
        }

        /// <summary>
        /// Checks if the keyset contains the value
        /// </summary>
        /// <param name="context"></param>
        /// <param name="functionName"></param>
        /// <param name="args"></param>
        /// <returns>true if value is contained in the keyset; false otherwise</returns>
        [Function("STR_EXPR_ISINDATASETEX_FUNC_DESC")]
        [FunctionParameter("KeywordName")]
        [FunctionParameter("Value")]
        [FunctionParameter("IgnoreCase")]
        public object IsInDataSetEx(IEvaluateContext context, string functionName, object[] args)
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(functionName);
            Guard.DoNotVerify(args);

            if( context.Mode == EvaluatorMode.Check || context.Mode == EvaluatorMode.Preview )
            {
                return false;
            }

            ContextImpl contextImpl = context.GetContext<ContextImpl>() ?? throw new Exception("Workflow function context was not specified");

            IExpressionUtils expressionUtils = ServiceProvider.GetRequiredService<IExpressionUtils>();
            string keyword = Convert.ToString( args[ 0 ] );
            object value = args[ 1 ];
            // The third argument goes through IExpressionUtils.ConvertToBoolean with the evaluate
            // context, so it need not be a Boolean already.
            bool ignoreCase = expressionUtils.ConvertToBoolean( context, args[ 2 ] );
            if( string.IsNullOrWhiteSpace( keyword ) )
            {
                expressionUtils.TraceFunctionCallWithMessage( context, functionName, "Keyword name was not specified", false, keyword, value, ignoreCase );
                return false;
            }

            // A null value returns false before any keyword type or dataset lookup is made.
            if( value == null )
            {
                expressionUtils.TraceFunctionCallWithMessage( context, functionName, "Value was not specified", false, keyword, value, ignoreCase );
                return false;
            }

            bool inDataset = false;
            // Keyword types are found by name within the session's data source; an unknown name
            // takes the message branch and returns false.
            KeywordType kwType = KeywordType.GetKeywordTypes(contextImpl.Session.DataSourceName).Find(keyword);
            if (kwType != null)
            {
                // A keyword type without a dataset skips the scan and is traced as a normal call
                // whose result is false.
                if (kwType.UsesDataSet)
                {
                    // Both security overrides are scoped by using blocks, so they last only while
                    // the dataset results are being read.
                    using (contextImpl.Session.Security.OverrideKeysetSecurtyKeywordCheck())
                    {
                        using (contextImpl.Session.Security.OverrideKeywordTypeSecurityChecks())
                            using (KeywordDataSetResults results = KeywordDataSet.GetDataSet(contextImpl.Session, kwType, string.Empty, true))
                            {
                                inDataset = false;
                                // Each dataset entry's localized string is compared with the value
                                // using the Equals operator and the ignoreCase flag, and the scan
                                // stops at the first match.
                                while (results.MoveNext())
                                {
                                    if (WorkflowUtils.CompareObjectValues(contextImpl.Session, value,
                                        results.Current.GetLocalizedString(), OperatorType.Equals, ignoreCase))
                                    {
                                        inDataset = true;
                                        break;
                                    }
                                }
                            }

                    }
                }
                expressionUtils.TraceFunctionCall(context, functionName, inDataset, keyword, value, ignoreCase);
            }
            else
            {
                expressionUtils.TraceFunctionCallWithMessage(context, functionName, "Keyword type name does not exist", inDataset, keyword, value, ignoreCase);
            }
            return inDataset;
        }
        #endregion

        /// <summary>
        /// A DateTime passes through unchanged; any other value is converted to a string and handed
        /// to DateTime.TryParse. A null becomes an empty string, so parsing fails and dateTime is
        /// left at its default.
        /// </summary>
        internal static bool TryConvertToDateTime(object val, out DateTime dateTime)
        {
            Guard.DoNotVerify(val);
            if (val is DateTime)
            {
                dateTime = (DateTime)val;
                return true;
            }
            else
            {
                return DateTime.TryParse(Convert.ToString(val), out dateTime);
            }
        }

        /// <summary>
        /// Immutable holder for the session and calendar passed to CreateContext. Being private and
        /// nested, it can only be created by this extension, and GetContext&lt;ContextImpl&gt;
        /// finds it by type.
        /// </summary>
        class ContextImpl: IModuleEvaluateContext
        {
            private readonly Session _session;
            private readonly IBusinessCalendar _calendar;

            public ContextImpl( Session session, IBusinessCalendar calendar )
            {
                Guard.DoNotVerify(session);
                Guard.DoNotVerify(calendar);
                _session = session;
                _calendar = calendar;
            }

            public Session Session { get { return _session; } }
            public IBusinessCalendar Calendar { get { return _calendar; } }
        }
    }
}
