namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    /// <summary>
    /// A Unity script that a form's custom action can run: its operation number and name.
    /// </summary>
    public class UnityScriptReference
    {
        public long OperationID { get; set; }
        public string Name { get; set; }
    }
}
