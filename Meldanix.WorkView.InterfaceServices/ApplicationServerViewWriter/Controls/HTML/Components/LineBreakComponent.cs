/*
 * Renders a line-break component as a div wrapping a single br element. PreRender applies the
 * fixed line-break class, the configured CSS class, the styles and the help-text title to the
 * wrapper div, not to the br.
 */
using Meldanix.Common;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class LineBreakComponent : HTMLElement
    {
        private ILineBreak _lineBreakComponent;

        public LineBreakComponent(ILineBreak lineBreakComponent)
            : base("div")
        {
            Guard.VerifyArgumentNotNull(lineBreakComponent, nameof(LineBreakComponent));
            _lineBreakComponent = lineBreakComponent;
        }

        public override void PreRender()
        {
            base.PreRender();
            Title = _lineBreakComponent.HelpTextLocalized;
            Children.Add(new HTMLVoidElement("br"));
            Class.Add("dranerel_wv_linebreak");
            Class.Add(_lineBreakComponent.CSSClass);
            Styles.AddRange(_lineBreakComponent.Styles);
        }
    }
}
