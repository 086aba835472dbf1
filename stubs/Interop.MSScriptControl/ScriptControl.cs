// Stand-in for MSScriptControl.ScriptControl, the Microsoft Script Control's scripting host.
namespace MSScriptControl
{
    /// <summary>
    /// Unlike the interop type, this interface has no CoClass attribute, so new ScriptControl()
    /// does not compile.
    /// </summary>
    public interface ScriptControl
    {
        string Language { get; set; }
        int Timeout { get; set; }
        bool AllowUI { get; set; }
        bool UseSafeSubset { get; set; }
        Error Error { get; }
        void AddObject(string Name, object Object, bool AddMembers);
        void Reset();
        void AddCode(string Code);
        object Run(string ProcedureName, ref object[] Parameters);
    }
}
