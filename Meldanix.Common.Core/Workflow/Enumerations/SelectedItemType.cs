namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// The kind of item selected.
    /// </summary>
    public enum SelectedItemType : long
    {
        Document = 0,
        Unity = 1,
        UnityForm = 2,
        Workview = 3,
        WorkviewObject = 4,
        // A workflow item generator (017 ServerMethodsImpl); no code or data gives its number.
        Workflow = 5,
    }
}
