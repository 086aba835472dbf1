namespace Meldanix.Unity.UnityForm
{
    /// <summary>
    /// Contains information for modifying the data of a specific <see cref="NestedTableItem" />.
    /// </summary>
    public sealed class EditableNestedTableItem : EditableRepeaterItemBase<NestedTableDefinition,
                                                              NestedTableItem>
    {
        internal EditableNestedTableItem(Application app, NestedTableItem item) : base(app, item)
        {
        }
    }
}
