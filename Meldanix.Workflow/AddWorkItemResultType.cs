namespace Meldanix.Workflow
{
    /// <summary>
    /// The kind of an <see cref="AddWorkItemResult"/>. ItemInactive,
    /// ItemAlreadyExistsInMultipleEntryLifeCycle and ItemMissingRequiredChildItem are the failures
    /// under the names the move report uses.
    /// </summary>
    public enum AddWorkItemResultType
    {
        Success = 0,
        Failure_ItemIsNotActive = 1,
        ItemInactive = Failure_ItemIsNotActive,
        Failure_ItemAlreadyInLifeCycle = 2,
        ItemAlreadyExistsInMultipleEntryLifeCycle = Failure_ItemAlreadyInLifeCycle,
        Failure_ItemHasChildren = 3,
        ItemMissingRequiredChildItem = Failure_ItemHasChildren
    }
}
