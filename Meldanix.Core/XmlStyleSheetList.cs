/*
 * Plain generic list of XmlStyleSheet objects with no added behaviour.
 */
using System.Collections.Generic;

namespace Meldanix.Core
{
    public class XmlStyleSheetList : List<XmlStyleSheet>
    {
    }
}
