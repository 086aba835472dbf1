// Stand-in for QUT.Gppg.IMerge (the GPPG runtime is not served for net48).
namespace QUT.Gppg
{
    /// <summary>
    /// A location that can be joined with a later one into the span of both.
    /// </summary>
    public interface IMerge<TSpan>
    {
        TSpan Merge(TSpan last);
    }
}
