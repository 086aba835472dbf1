namespace Meldanix.Core.Canvas.DocumentSeparation
{
    /// <summary>
    /// Actions a batch document step's action settings can hold for the documents (instances) it
    /// processes, as document separation reads them.
    /// </summary>
    public enum InstanceActions : long
    {
        /// <summary>
        /// The step clears the documents' keywords. No source gives its number, so it takes one
        /// above the action settings flag options (1 to 15).
        /// </summary>
        ClearKeywords = 99
    }
}
