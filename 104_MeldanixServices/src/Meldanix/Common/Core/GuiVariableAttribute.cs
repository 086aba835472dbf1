using System;

namespace Meldanix.Common.Core
{
    public class GuiVariableAttribute : Attribute
    {
    }
}
