/*
 * Typed DataObjectList of ICConfigurationOption, adding no members or behavior here.
 */
namespace Meldanix.Common.DataCapture
{
    public class ICConfigurationOptionList : Meldanix.Data.Legacy.DataObjectList<ICConfigurationOption>
    {
    }
}
