namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// A script hook the viewer runs for a document: the script (Unity operator), its order and
    /// the hook it answers.
    /// </summary>
    public class DocumentScript : ModelBase
    {
        public DocumentScript()
        {
        }
        public DocumentScript(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public DocumentScript(long scriptID, long sequenceNumber, ScriptHooks hookType)
        {
            ScriptID = scriptID;
            SequenceNumber = sequenceNumber;
            HookType = hookType;
        }
        public long ScriptID
        {
            get { return GetValue<long>("ScriptID"); }
            set { SetValue("ScriptID", value); }
        }
        public long SequenceNumber
        {
            get { return GetValue<long>("SequenceNumber"); }
            set { SetValue("SequenceNumber", value); }
        }
        public ScriptHooks HookType
        {
            get { return (ScriptHooks)GetValue<long>("HookType"); }
            set { SetValue("HookType", (long)value); }
        }
    }
}
