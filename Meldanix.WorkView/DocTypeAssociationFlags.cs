namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Flags associated with all aspects of a document type's behavior on associations.
    /// </summary>
    [Flags]
    public enum DocTypeAssociationFlags : long
    {
        /// <summary>
        /// Bit flags; NewObjectForEachKeywordInstance is 8 and
        /// NewObjectForEachKeywordRecordInstance is 16. The examples in the docs give three and
        /// four objects: with two keywords of two values each, the record mode yields 2 × 2 = 4.
        /// </summary>
        None = 0,

        /// <summary>
        /// A value indicating whether or not to automatically attach the document.
        /// </summary>
        AutoAttachDocument = 0x1,

        /// <summary>
        /// A value indicating whether or not to automatically save the document
        /// upon association.
        /// </summary>
        AutoSave = 0x1 << 1,

        /// <summary>
        /// A value indicating whether or not map multiple document keyword 
        /// values to individual keyword attributes.
        /// </summary>
        MapMultipleKeywordsToIndividualAttributes = 0x1 << 2,

        /// <summary>
        /// A value indicating whether or not to create new objects for each 
        /// keyword instance defined.
        /// 
        /// For example, Keyword1 = "Value,InstanceValue1,InstanceValue2" will 
        /// create three objects with the same keyword value.
        /// </summary>
        NewObjectForEachKeywordInstance = 0x1 << 3,

        /// <summary>
        /// A value indicating whether or not to create new objects for each 
        /// keyword instance defined.
        /// 
        /// For example, Keyword1 = "Value1,Value2" and Keyword2 = "Value1,Value2" 
        /// will create four distinct objects in the data source.
        /// </summary>
        NewObjectForEachKeywordRecordInstance = 0x1 << 4,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        InvokeBuildAssociationCheck = 0x20,
        InvokeKeyTypeNumCheck = 0x40,
        InvokeKeywordRecordCheck = 0x80,
        InvokeRecursiveCreateCheck = 0x100,
        // The names 120's configuration items give these values.
        AutoAttachFormForIndexing = AutoAttachDocument,
        MultipleKeywordToSeparateAttribute = MapMultipleKeywordsToIndividualAttributes,
        AlwaysNewObject = NewObjectForEachKeywordInstance,
        AlwaysNewObjectForKeywordGroup = NewObjectForEachKeywordRecordInstance,
    }
}
