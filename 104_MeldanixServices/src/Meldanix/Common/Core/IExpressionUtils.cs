namespace Meldanix.Common.Core
{
    public interface IExpressionUtils
    {
        void AddFunctions(Meldanix.Common.Core.ILanguageDefinition langDef, Meldanix.Expressions.Extensions.EISWorkflowMessaging.MessageItemExpressionExtension arg1);
        string BuildClassesRegexString(object digit);
        bool ConvertToBoolean(object context, object arg1);
        object HandleArrayValue(object arg0);
        void TraceFunctionCall(object context, string functionName, bool loggedIn, string name);
        void TraceFunctionCall(object context, string functionName, int businessDays, System.DateTime date, System.DateTime endDate);
        void TraceFunctionCall(object context, string functionName, bool inDataset, string keyword, object value, bool ignoreCase);
        void TraceFunctionCallWithMessage(object context, string functionName, string arg2, bool loggedIn, string name);
        void TraceFunctionCallWithMessage(object context, string functionName, string arg2, object arg3, object dateObj, int endDateObj);
        void TraceFunctionCallWithMessage(object context, string functionName, string arg2, bool inDataset, string keyword, object value, bool ignoreCase);
    }
}
