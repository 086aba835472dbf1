/*
 * Gives app-enabler placeholders all XPath placeholder behaviour, passing the session straight to
 * the base constructor.
 */
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    internal class AppEnablerPlaceholderData :
        XPathPlaceholderData, IAppEnablerPlaceholderData
    {
        public AppEnablerPlaceholderData(ISession session) : base(session)
        { }
    }
}
