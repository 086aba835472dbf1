/*
 * Adapts a wrapped template component as a separator, adding only the explicit help-text member on
 * top of ComponentBase.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    /// <summary>
    /// Separator component that exposes only localized help text.
    /// </summary>
    internal class SeparatorComponent : ComponentBase, ISeparator
    {
        public SeparatorComponent(IV3Component component, IWorkViewUtility workViewUtility) 
            : base(component, workViewUtility)
        {
        }

        /// <summary>
        /// Resolved afresh on each read; nothing is cached.
        /// </summary>
        string ISeparator.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();
    }
}
