/*
 * Plain generic List of ICConfigurationOptionPackage, with no added members or behavior.
 */
using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICConfigurationOptionPackageList : List<ICConfigurationOptionPackage>
    {
    }
}
