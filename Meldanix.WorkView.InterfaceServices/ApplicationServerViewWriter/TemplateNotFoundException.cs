using System;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Thrown when a version 3 view or screen has no component template to write it from.
    /// </summary>
    public class TemplateNotFoundException : Exception
    {
        public TemplateNotFoundException(IView view)
            : base(string.Format("No component template was found for View ({0}).", view?.DisplayName))
        {
        }

        public TemplateNotFoundException(IScreen screen)
            : base(string.Format("No component template was found for Screen ({0}).", screen?.DisplayName))
        {
        }
    }
}
