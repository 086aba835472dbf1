namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The WorkView item types under the short names the WorkView handlers use, each the
    /// RepositoryItemType of the table it names.
    /// </summary>
    public static class WVRepositoryItemType
    {
        public const RepositoryItemType Class = RepositoryItemType.WVClass;

        public const RepositoryItemType ClassEvent = RepositoryItemType.WVClassEvent;

        /// <summary>
        /// The item events of a class share the class event table.
        /// </summary>
        public const RepositoryItemType ItemEvent = RepositoryItemType.WVClassEvent;

        public const RepositoryItemType ClassFolder = RepositoryItemType.WVClassFolderAssociation;

        /// <summary>
        /// A class trigger (aggregate) and the values of its buckets.
        /// </summary>
        public const RepositoryItemType ClassTriggerBucket = RepositoryItemType.WVClassAggregate;

        public const RepositoryItemType ClassTriggerBucketValues = RepositoryItemType.WVClassAggregateBucket;

        /// <summary>
        /// The folder type code a class folder association names.
        /// </summary>
        public const RepositoryItemType Code = RepositoryItemType.WVFolderType;

        /// <summary>
        /// The attribute to keyword type map a class folder association names.
        /// </summary>
        public const RepositoryItemType Map = RepositoryItemType.WVAttributeKeyTypeMap;

        public const RepositoryItemType AttributeKeyTypeMap = RepositoryItemType.WVAttributeKeyTypeMap;

        public const RepositoryItemType ConstraintSet = RepositoryItemType.WVConstraintSet;

        public const RepositoryItemType Filter = RepositoryItemType.WVFilter;

        public const RepositoryItemType Mask = RepositoryItemType.WVAttributeMask;

        public const RepositoryItemType MaskDefinition = RepositoryItemType.WVAttributeMaskDefinition;
    }
}
