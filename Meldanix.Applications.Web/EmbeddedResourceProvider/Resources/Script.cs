/*
 * Renders a JavaScript reference as a script element pointing at the resource URL, or as an inline
 * script block when the resource carries inner text.
 */
namespace Meldanix.Applications.Web.EmbeddedResourceProvider.Resources
{
    public class Script : Resource
    {
        private const string SCRIPT_ELEMENT_FORMATTER_ID = @"<script id=""{0}"" type=""text/javascript"" src=""{1}""></script>";
        private const string SCRIPT_ELEMENT_FORMATTER = @"<script type=""text/javascript"" src=""{0}""></script>";

        private const string SCRIPT_START_TAG = @"<script type=""text/javascript"">";
        private const string SCRIPT_END_TAG = @"</script>";

        protected override string GetStartTag()
        {
            return SCRIPT_START_TAG;
        }

        protected override string GetEndTag()
        {
            return SCRIPT_END_TAG;
        }

        protected override string GetFormatter(ResourceConfiguration configuration)
        {
            var url = GetResourceUrl(configuration);
            // Resources added with an Id, such as the "DataAccess" script, get an id attribute; a
            // null or empty Id leaves it out.
            if(this.Id.IsNotNullOrEmpty())
            {
                return string.Format(SCRIPT_ELEMENT_FORMATTER_ID, this.Id, url);
            }
            {
                return string.Format(SCRIPT_ELEMENT_FORMATTER, url);
            }
        }
    }
}
