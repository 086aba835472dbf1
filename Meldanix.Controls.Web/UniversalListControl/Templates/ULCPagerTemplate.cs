/*
 * Renders the list control's pager from PagingConfiguration.Pattern, replacing page tokens with
 * the current page number, the page count and clickable previous and next icons. InstantiateIn
 * only adds an empty literal; the markup is built in that literal's PreRender handler, so it shows
 * the paging values and the session dark-mode flag as they stand then. Icons come from embedded
 * image resources, taken from a .Darkmode folder when the flag is set.
 */
using Meldanix.Common;
using System;
using System.Web;
using System.Web.UI;

namespace Meldanix.Controls.Web.UniversalListControl.Templates
{
    internal class ULCPagerTemplate : ITemplate
    {
        private Configuration.PagingConfiguration _paging;
        private const string CURRENT_PAGE_INDEX = "[currentpageindex]";
        private const string PAGE_COUNT = "[pagecount]";
        private const string PREVIOUS = "[prev]";
        private const string NEXT = "[next]";
        private const string FIRST = "[first]";
        private const string LAST = "[last]";
        private bool _isDarkmode = false;
        private String _iconLocationPathSuffix = string.Empty;

        public ULCPagerTemplate(Configuration.PagingConfiguration paging)
        {
            _paging = paging;
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            LiteralControl contents = new LiteralControl();
            contents.PreRender += OnPreRender;
            container.Controls.Add(contents);
        }

        protected void OnPreRender(object sender, EventArgs e)
        {
            // Session and resource URLs are read through the Page of the current request.
            System.Web.UI.Page requestPage = ((System.Web.UI.Control)sender).Page;
            // A missing session value converts to false, giving the normal icons.
            _isDarkmode = Convert.ToBoolean(requestPage.Session["darkmode"]);
            _iconLocationPathSuffix = _isDarkmode == true ? ".Darkmode" : String.Empty;
            // With paging disabled, the literal keeps its empty text.
            if (_paging.Enabled)
            {
                LiteralControl control = (LiteralControl)sender;
                // The client ID five parents up names the client-side object whose nextPage and
                // previousPage functions the icons call.
                string grid = control.Parent.Parent.Parent.Parent.Parent.ClientID;
                string pattern = _paging.Pattern;
                bool hasNextPage = _paging.HasNextPage;
                string nextArrowImage32 = HttpUtility.HtmlEncode(requestPage.ClientScript.GetWebResourceUrl(typeof(ULCPagerTemplate), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.Next_12x12.png",_iconLocationPathSuffix)));
                string prevArrowImage32 = HttpUtility.HtmlEncode(requestPage.ClientScript.GetWebResourceUrl(typeof(ULCPagerTemplate), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.Previous_12x12.png", _iconLocationPathSuffix)));
                // Adds lastPage only when no later page is known: on index 2 of 3 pages with
                // HasNextPage false, 3 < 3 fails, so the class becomes "ULC_Paging_Icon lastPage".
                string nextLastPage = (_paging.CurrentPageIndex + 1 < _paging.PageCount) | hasNextPage ? "" : " lastPage";
                string nextMarkup = String.Format("<img src=\"{0}\" class=\"ULC_Paging_Icon{4}\" tabindex=\"0\" onkeydown=\"${1}.nextKeyPress(event, {2});\" onclick=\"${1}.nextPage({2});\" title=\"{3}\" alt=\"{3}\" />", nextArrowImage32, grid, hasNextPage ? "true" : "false", HttpUtility.HtmlAttributeEncode(_paging.NextCaption), nextLastPage);

                // Tokens are matched literally and case-sensitively. The shown page is one-based,
                // so index 0 displays as 1, and the previous icon is left out on the first page.
                pattern = pattern.Replace(CURRENT_PAGE_INDEX, DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(_paging.CurrentPageIndex + 1)))
                                 .Replace(PAGE_COUNT, DateTimeFormatUtility.PerformDigitSubstitution(Convert.ToString(_paging.PageCount)))
                                 .Replace(PREVIOUS, _paging.CurrentPageIndex > 0 ? String.Format("<img src=\"{0}\" class=\"ULC_Paging_Icon\" tabindex=\"0\" onkeydown=\"${1}.previousKeyPress(event);\" onclick=\"${1}.previousPage();\" title=\"{2}\" alt=\"{2}\"/>", prevArrowImage32, grid, HttpUtility.HtmlAttributeEncode(_paging.PreviousCaption), HttpUtility.HtmlAttributeEncode(_paging.PreviousTooltip)) : string.Empty)
                                 .Replace(NEXT, nextMarkup);

                control.Text = pattern;
            }
        }
    }
}
