/*
 * Hands out new Element and ElementList instances behind their interfaces, optionally with a name
 * for an element or a type for a list; it keeps no state, so each call returns a fresh object.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Providers;

namespace Meldanix.ReportingDashboards.Core.Providers
{
    public class ElementProvider : IElementProvider
    {
        public IElement ConstructElement()
        {
            return new Element();
        }
        public IElement ConstructElement(string name)
        {
            return new Element(name);
        }
        public IElementList ConstructElementList()
        {
            return new ElementList();
        }
        public IElementList ConstructElementList(string type)
        {
            return new ElementList(type);
        }
    }
}
