namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    /// <summary>
    /// A UnityScript that a form can run: its scripted operation number and name.
    /// </summary>
    public class UnityScriptReference
    {
        public long OperationID { get; set; }
        public string Name { get; set; }
    }
}
