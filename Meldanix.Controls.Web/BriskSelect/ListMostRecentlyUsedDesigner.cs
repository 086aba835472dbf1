/*
 * An empty design-time designer that keeps all ExtenderControlDesigner behaviour.
 */
using System.Web.UI.Design;

namespace Meldanix.Controls.Web.BriskSelect
{
    internal class ListMostRecentlyUsedDesigner : ExtenderControlDesigner
    {
    }
}
