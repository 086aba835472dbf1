namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Which view the document retention properties tab shows. The client receives the value as a
    /// number.
    /// </summary>
    public enum DocumentRetentionPropertiesViewType : long
    {
        /// <summary>The document's type has no retention configured.</summary>
        NoRetentionConfigured = 0,
        /// <summary>The document falls under a retention policy.</summary>
        HasPolicy = 1,
        /// <summary>The document is kept permanently.</summary>
        PermanentHold = 2,
        /// <summary>Retention has destroyed the document; only its history is left.</summary>
        HasHistory = 3,
    }
}
