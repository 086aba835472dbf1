/*
 * Workflow activity that writes a trace line through the ConfigSettings passed to it, labelled
 * with the parent activity name. Any SystemException raised while reading arguments or formatting
 * is rewrapped as a LOBBrokerException that names that activity.
 */
using System;
using System.Text;
using System.Activities;

namespace Meldanix.Integrations.LOBBroker
{
    public sealed class CustomLogActivity : CodeActivity
    {
        public InArgument<string> ParentActivityName { get; set; }
        public InArgument<string> Text { get; set; }
        public InArgument<ConfigSettings> ConfigSettings { get; set; }
        public InArgument<string[]> Params { get; set; }
        protected override void Execute(CodeActivityContext context)
        {
            try
            {
                string logString = context.GetValue(Text);
                ConfigSettings configSettings = context.GetValue(ConfigSettings);
                string[] textParams = context.GetValue(Params);
                // Even without parameters the text is still run through string.Format, so a brace
                // in it can raise a FormatException, which the catch below rewraps.
                if (textParams != null)
                {
                    configSettings.LogTrace(
                        string.Empty,
                        context.GetValue(ParentActivityName),
                        string.Empty,
                        logString,
                        textParams);
                }
                else
                {
                    configSettings.LogTrace(
                        string.Empty,
                        context.GetValue(ParentActivityName),
                        string.Empty,
                        logString);
                }
            }
            catch (SystemException ex)
            {
                // ParentActivityName is read again here so the error message says which activity's
                // logging failed.
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_LOGGING_ACTIVITY", context.GetValue(ParentActivityName), ex.Message), ErrorCode.ERROR_LOGGING_ACTIVITY);
            }
        }
    }
}
