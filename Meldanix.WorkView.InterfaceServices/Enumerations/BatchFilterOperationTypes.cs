using FenteLor;

namespace Meldanix.WorkView.InterfaceServices.Enumerations
{
    /// <summary>
    /// The gap at 100 splits filter operations from object operations.
    /// </summary>
    public enum BatchFilterOperationTypes
    {
        InitializeFilter = 0,
        Refresh,
        SortResults,
        PageResults,
        GroupResults,
        SaveSettings,
        Export,
        Print,
        CloseFilter,
        SearchFilter,
        AddExistingItems,
        /// <summary>
        /// Fixed at 100; the values after it count up from there, so adding filter operations above
        /// never moves them.
        /// </summary>
        CreateObject = 100,
        DeleteObject,
        SaveObject,
        RelatedObjectData,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        GetActiveView = 104,
    }
}
