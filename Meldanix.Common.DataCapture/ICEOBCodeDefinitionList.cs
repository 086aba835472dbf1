/*
 * Typed DataObjectList of ICEOBCodeDefinition, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICEOBCodeDefinitionList : Meldanix.Data.Legacy.DataObjectList<ICEOBCodeDefinition>
    {
    }
}
