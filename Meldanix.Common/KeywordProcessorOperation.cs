using System;

namespace Meldanix.Common
{
    /// <summary>
    /// Enum for all the valid Keyword Processor Procedures
    /// </summary>
    public enum KeywordProcessorOperation
    {
        /// <summary>
        /// No operation for the keyword processor
        /// </summary>
        None,

        /// <summary>
        /// Add Keyword Value
        /// </summary>
        AddKeywordValue,

        /// <summary>
        /// Modify Keyword Value
        /// </summary>
        ModifyKeywordValue,

        /// <summary>
        /// Remove Keyword Value
        /// </summary>
        RemoveKeywordValue,

        /// <summary>
        /// Remove all Keyword Values
        /// </summary>
        RemoveAllKeywordValues
    }
}
