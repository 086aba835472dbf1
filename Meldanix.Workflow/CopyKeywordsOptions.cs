namespace Meldanix.Workflow
{
    /// <summary>
    /// How keywords are copied from one work item to another: which source keywords go over, and
    /// what happens to the values the destination already holds.
    /// </summary>
    public enum CopyKeywordsOptions
    {
        /// <summary>Copy the given keywords; existing destination values stay.</summary>
        None,

        /// <summary>Copy every source keyword to the destination document.</summary>
        AllSourceKeywordsToDestinationFile,

        /// <summary>Copy only the keywords the destination document type supports.</summary>
        OnlySupportedKeywords,

        /// <summary>Clear the destination keywords before copying.</summary>
        DeleteDestinationKeywords,

        /// <summary>Copy the supported keywords, blank ones included.</summary>
        OnlySupportedKeywordsAndEmptyKeywords,

        /// <summary>Copy the supported keywords that have a source value, and the blank ones.</summary>
        OnlySupportedKeywordsWithValuesInSourceAndEmptyKeywords,

        /// <summary>Copy the source keyword records, blank records included.</summary>
        OnlySourceKeywordRecordsAndEmptyKeywordRecords,

        /// <summary>Copy the source keyword records that have values, and the blank records.</summary>
        OnlySourceKeywordRecordsWithValuesInSourceAndEmptyKeywordRecords,

        /// <summary>Skip the keywords the destination document type forbids.</summary>
        DoNotCopyKeywordsForbiddenOnDestDocument,

        /// <summary>Copy keywords with values and the source's keyword types.</summary>
        Both,

        /// <summary>As <see cref="Both"/>, blank values included.</summary>
        BothAllowBlanks,

        /// <summary>Delete all destination keywords.</summary>
        DeleteAllKeywords,

        /// <summary>Delete destination values that are not copied.</summary>
        DeleteIfNotCopied,

        /// <summary>As <see cref="DeleteIfNotCopied"/>, blank values included.</summary>
        DeleteIfNotCopiedAllowBlanks,

        /// <summary>Delete the destination values of the keywords about to be copied.</summary>
        DeleteKeywordsToBeCopied,

        /// <summary>Blank the destination keywords whose type the source lacks.</summary>
        DeleteMissingKeywords,

        /// <summary>Keep all existing destination values.</summary>
        KeepAll,

        /// <summary>Keep the destination values of the keyword types both items hold.</summary>
        KeepCommonKeywords,

        /// <summary>Delete all existing destination values.</summary>
        DeleteAllExistingValues,

        /// <summary>Keep the destination values of the selected keyword types.</summary>
        KeepSelectedKeywords,

        /// <summary>Delete the common keyword values where the new value is not blank.</summary>
        DeleteCommonKeywordsIfNewValueNotBlank,

        /// <summary>Delete the destination values of the keyword types both items hold.</summary>
        DeleteCommonKeywords,

        /// <summary>Delete the selected keyword values where the new value is not blank.</summary>
        DeleteSelectedKeywordsIfNewValueNotBlank,

        /// <summary>Delete the destination values of the selected keyword types.</summary>
        DeleteSelectedKeywords
    }
}
