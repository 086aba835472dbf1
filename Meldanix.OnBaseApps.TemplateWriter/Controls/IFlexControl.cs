using System.Web;
using System.Web.UI;

namespace Meldanix.OnBaseApps.TemplateWriter.Controls
{
    /// <summary>
    /// An HTML wrapper for an Angular flex control.
    /// </summary>
    internal interface IFlexControl : IHTMLElement
    {
        /// <summary>
        /// The ID that links this template element to its control configuration.
        /// </summary>
        string FlexControlID { get; }
    }
}
