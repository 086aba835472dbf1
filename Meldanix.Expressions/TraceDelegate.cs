namespace Meldanix.Expressions
{
    /// <summary>
    /// Receives the trace lines of an evaluation.
    /// </summary>
    public delegate void TraceDelegate(string message);
}
