using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Names the localized GUI string (e.g. "UL0165") that displays a value, with the text shown
    /// when no localization is at hand.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class GuiVariableAttribute : Attribute
    {
        public GuiVariableAttribute(string guiVariable, string defaultText)
        {
            GuiVariable = guiVariable;
            DefaultText = defaultText;
        }

        public string GuiVariable { get; private set; }

        public string DefaultText { get; private set; }
    }
}
