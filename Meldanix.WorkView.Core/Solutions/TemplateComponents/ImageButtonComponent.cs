/*
 * Button variant that takes all of its behaviour from ButtonComponent. It passes the localization
 * provider and utility to the base constructor and also keeps its own reference to the provider.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class ImageButtonComponent : ButtonComponent, IButton
    {
        private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;

        public ImageButtonComponent(IV3Component component,
            ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, IWorkViewUtility workViewUtility)
			: base(component, localizedConfigItemProvider, workViewUtility)
        {
            _localizedConfigItemProvider = localizedConfigItemProvider;
        }
    }
}
