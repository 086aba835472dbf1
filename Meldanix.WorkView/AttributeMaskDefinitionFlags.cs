namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Defines the Flags that are associated with a <see 
    /// cref="Meldanix.WorkView.AttributeMaskDefinition"/> object.
    /// </summary>
    [Flags]
    public enum AttributeMaskDefinitionFlags
    {
        /// <summary>
        /// A value indicating whether or not to include the javascript on the 
        /// Attribute Mask Definition.
        /// </summary>
        NotNeededForJavaScript = 0x1,
    }
}
