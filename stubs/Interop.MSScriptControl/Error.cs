// Stand-in for MSScriptControl.Error, the last error a Script Control script raised.
namespace MSScriptControl
{
    public interface Error
    {
        int Number { get; }
        string Source { get; }
        string Description { get; }
        string Text { get; }
        int Line { get; }
        int Column { get; }
    }
}
