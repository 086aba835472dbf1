namespace Meldanix.WorkView
{
    /// <summary>
    /// Association type enum for <see 
    /// cref="Meldanix.WorkView.AttributeDefinition"/>.
    /// </summary>
    public enum AssociationType
    {
        /// <summary>
        /// Numbering starts at 1, so a default zero value is not a named association type.
        /// </summary>
        Class = 1,

        Filter = 2,

        Eform = 3,

        UnityForm = 4,
    }
}
