/*
 * List form of the data presenter: it adds no members of its own, passing the localization
 * provider and utility to DataPresenterComponent and taking all behaviour from it.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class ListDataPresenterComponent : DataPresenterComponent, IDataPresenterList
    {
        public ListDataPresenterComponent(IV3Component component,
            ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, IWorkViewUtility workViewUtility)
            : base(component, localizedConfigItemProvider, workViewUtility)
        {
        }
    }
}
