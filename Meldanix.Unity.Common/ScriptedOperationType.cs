namespace Meldanix.Unity.Common
{
    /// <summary>
    /// An enum that defines the script types for scripted operations.
    /// </summary>
    public enum ScriptedOperationType
    {
        /// <summary>
        /// No member has value zero, so a default instance matches neither member.
        /// </summary>
        UnityGenerated = 1,
        Imported = 2,
        /// <summary>
        /// Where the scripted operation runs; these are the only values ScriptedOperation.Type
        /// stores, and a client script is a client operation.
        /// </summary>
        Server = 1,
        Client = 2,
        ClientScript = Client,
    }
}
