/*
 * Renders a stylesheet reference as a link element with the resource URL in href, or as an inline
 * style block for inner text. Unlike Script it ignores Id, so no id attribute is written.
 */
namespace Meldanix.Applications.Web.EmbeddedResourceProvider.Resources
{
    public class Style : Resource
    {
        private const string STYLE_ELEMENT_FORMATTER = @"<link rel=""stylesheet"" type=""text/css"" href=""{0}""/>";

        private const string STYLE_START_TAG = @"<style>";
        private const string STYLE_END_TAG = @"</style>";

        protected override string GetStartTag()
        {
            return STYLE_START_TAG;
        }

        protected override string GetEndTag()
        {
            return STYLE_END_TAG;
        }

        protected override string GetFormatter(ResourceConfiguration configuration)
        {
            var url = GetResourceUrl(configuration);
            return string.Format(STYLE_ELEMENT_FORMATTER, url);
        }
    }
}
