/*
 * Passes the string form of the first parameter to AttributeValueFormattedText.StripHtmlTags and
 * returns the result, or "test" in validation mode.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    // this function removes all of the HTML tags and attributes leaving only the text
    internal class StripHtmlTagsFunction : Function, ISimpleFunction
    {
        public StripHtmlTagsFunction(bool forValidation = false) : base(FunctionType.StripHtmlTags, forValidation) { }
        public override long RequiredParameterCount => 1;
        public override object DefaultValue => "test";

        public object Execute(params object[] functionParams)
        {
            if (this.ForValidation)
            {
                return this.DefaultValue;
            }

            // Convert.ToString turns a null parameter into an empty string before the call, so
            // StripHtmlTags never receives null from here.
            return AttributeValueFormattedText.StripHtmlTags(System.Convert.ToString(functionParams[0]));
        }
    }
}
