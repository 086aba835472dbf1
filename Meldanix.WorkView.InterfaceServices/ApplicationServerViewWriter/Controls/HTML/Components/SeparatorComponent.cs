/*
 * Renders a separator component as a div wrapping a single hr element. PreRender adds the hr, sets
 * the help text as title, and applies the fixed separator class plus the configured CSS class and
 * styles to the wrapper div.
 */
using Meldanix.Common;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class SeparatorComponent : HTMLElement
    {
        private ISeparator _separatorComponent;

        public SeparatorComponent(ISeparator separatorComponent)
            : base("div")
        {
            Guard.VerifyArgumentNotNull(separatorComponent, nameof(SeparatorComponent));
            _separatorComponent = separatorComponent;
        }

        public override void PreRender()
        {
            base.PreRender();
            Children.Add(new HTMLVoidElement("hr"));
            Title = _separatorComponent.HelpTextLocalized;
            Class.Add("dranerel_wv_separator");
            Class.Add(_separatorComponent.CSSClass);
            Styles.AddRange(_separatorComponent.Styles);
        }
    }
}
