/*
 * Exposes a wrapped template component as a line break. It adds only localized help text, resolved
 * from the component on each access, to what ComponentBase provides.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class LineBreakComponent : ComponentBase, ILineBreak
    {
        public LineBreakComponent(IV3Component component,
            IWorkViewUtility workViewUtility) : base(component, workViewUtility)
        {
        }

        #region ILineBreak Implementation

        string ILineBreak.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();

        #endregion

    }
}
