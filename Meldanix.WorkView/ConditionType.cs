namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Type of conditions
    /// </summary>
    public enum ConditionType
    {
        /// <summary>
        /// Always execute the Action
        /// </summary>
        None = 0,

        /// <summary>
        /// Check an attribute of an object for a specific value.
        /// </summary>
        AttributeValueIs = 1,

        /// <summary>
        /// Check to see if an object meets a particular set of constraint criteria.
        /// </summary>
        MeetsConstraintSetCriteria = 3,

        /// <summary>
        /// Check to see if an object meets a particular set of constraint criteria, with the
        /// Dynamic Parameters being evaluated first.
        /// </summary>
        MeetsDynamicConstraintSetCriteria = 4
    }
}
