namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// How related items are narrowed by workflow location. None and NoFilters apply no filter;
    /// All and AllQueues keep items in any queue; IncludeQueueProvidedInFilters and SelectedQueue,
    /// IncludeLifeCycleProvidedInFilters and SelectedLifecycle keep items in the given queues or
    /// life cycles; ExcludeQueueProvidedInFilters keeps items outside the given queues. Inclusive
    /// and Exclusive are the related-item collection's own kinds: Inclusive takes the cached
    /// primary items and may lock the related items, Exclusive does neither.
    /// </summary>
    public enum RelatedFilterType : long
    {
        None = 0,
        NoFilters = None,
        All = 1,
        AllQueues = All,
        IncludeQueueProvidedInFilters = 2,
        SelectedQueue = IncludeQueueProvidedInFilters,
        IncludeLifeCycleProvidedInFilters = 3,
        SelectedLifecycle = IncludeLifeCycleProvidedInFilters,
        ExcludeQueueProvidedInFilters = 4,
        Inclusive = 5,
        Exclusive = 6
    }
}
