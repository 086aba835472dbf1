#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Option flags for the aggregate
    /// </summary>
    [Flags()]
    public enum AggregateFlags
    {
        /// <summary>
        /// Each member below is one bit, so flags combine with bitwise OR; for example UseCondition
        /// | SuppressInheritance is 4 | 8 = 12.
        /// </summary>
        None = 0,

        /// <summary>
        /// Use an aggregate bucket for the target value
        /// </summary>
        UseBucketsForTarget = 0x1,

        /// <summary>
        /// Use source expression instead of value from related object
        /// </summary>
        UseCalculatedSource = 0x1 << 1,

        /// <summary>
        /// Use a link condition for objects to affect when saved/deleted
        /// </summary>
        UseCondition = 0x1 << 2,

        /// <summary>
        /// Do not pass aggregate to child classes
        /// </summary>
        SuppressInheritance = 0x1 << 3,

        /// <summary>
        /// Specified an attribute from primary batch item object for calc
        /// </summary>
        UseLocalAttributeForSource = 0x1 << 4,

        /// <summary>
        /// Specified an attribute from related object rather than source 
        /// expression
        /// </summary>
        UseRelatedAttributeForSource = 0x1 << 5,

        /// <summary>
        /// Specifies that the attribute on the primary object for aggregation 
        /// should be used instead of a target bucket
        /// </summary>
        UseLocalAttributeForTarget = 0x1 << 6,

        /// <summary>
        /// Specifies that an expression should be used to calculate the target 
        /// value of the aggregate instead of a target bucket
        /// </summary>
        UseRelatedAttributeForTarget = 0x1 << 7,

        /// <summary>
        /// Indicates that only targets with the same class ID should be 
        /// updated
        /// </summary>
        FilterByClassIDForObjectsToTouch = 0x1 << 8,

        /// <summary>
        /// Indicates that if the class id filter is used that it should be of 
        /// the exact same type of class
        /// </summary>
        MatchObjectClassExactly = 0x1 << 9,

        /// <summary>
        /// If the source and target are the same attribute, and the source 
        /// property is used during a query, then reference the aggregate 
        /// attribute - instead of joining to the source, perform the 
        /// calculation at query time and display the calculated value. This 
        /// works for Set and Sum aggregates only.
        /// </summary>
        EnableLiveUpdate = 0x1 << 10,

        /// <summary>
        /// Aggregate triggered as part of periodic data maintenance.  
        /// Typically used for aggregates that reevaluate anchor attributes 
        /// that key off date or do some type of cleanup.
        /// </summary>
        IsForAttributeMaintenance = 0x1 << 11,

        /// <summary>
        /// If an aggregate is using live update, this flag determines whether
        /// it allows edits of its target to modify its source
        /// </summary>
        AllowUserEdits = 0x1 << 12,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ExtendedClassesRequireConfiguration = 0x2000,
        IsExactlyForConfiguredClass = 0x4000,
        TemplateAggregate = 0x8000,
        UserEditable = 0x10000,
        // Other names 120's WVClassAggregate gives the flags above (its binding events name the bit each one sets).
        ByClass = FilterByClassIDForObjectsToTouch,
        Maintenance = IsForAttributeMaintenance,
        EnableLiveUpdates = EnableLiveUpdate,
        UseBuckets = UseBucketsForTarget,
        ScopeLocal = UseLocalAttributeForTarget,
        ScopeRelated = UseRelatedAttributeForTarget,
        ScopeFormula = UseCalculatedSource,
        Absolute = UseLocalAttributeForSource,
        Relative = UseRelatedAttributeForSource,
        // The configuration repository (017) reads this option; no caller or data shows its bit, so
        // it takes an unused one.
        ConstrainedInput = 0x40000000,
    }
}
