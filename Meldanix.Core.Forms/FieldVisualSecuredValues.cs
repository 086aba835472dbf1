namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The possible field visual secured states
    /// This allows the ufsecurity entry associated
    /// with the field to follow it's own guidelines. 
    /// 
    /// Otherwise, it will use the field visual
    /// </summary>
    public enum FieldVisualSecuredValues : long
    {
        /// <summary>
        /// The uffieldvisual secured value: Do NOT follow the ufsecurity entry
        /// </summary>
        Unsecured = 0,

        /// <summary>
        /// The uffieldvisual secured value: Use the ufsecurity entry
        /// </summary>
        Secured = 1
    }
}
