namespace Meldanix.Expressions
{
    /// <summary>
    /// Creates traces that write to a <see cref="TraceDelegate"/>.
    /// </summary>
    public interface ITraceProvider
    {
        ITrace CreateTrace(TraceDelegate fnTrace);
    }
}
