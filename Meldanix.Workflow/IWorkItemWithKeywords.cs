using Meldanix.Keywords;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface represents a workItem that has keyword metadata associated with it.
  /// </summary>
  public interface IWorkItemWithKeywords: IWorkItem {
    /// <summary>
    /// Gets a value that indicates whether keywords in this IKeywordTypeContainer are read-only.
    /// </summary>
    bool IsKeywordsReadOnly { get; }

    /// <summary>
    /// The KeywordTypes in the container.
    /// </summary>
    IKeywordTypeContainer KeywordTypeContainer { get; }
    /// <summary>
    /// The <see cref="IKeywordType"/> objects in this container.<br/>
    /// Note: This returns a read-only view. You may not change its contents using the View.
    /// </summary>
    ICoreObjectList<IKeywordType> KeywordTypes { get; }
    /// <summary>
    /// Add a <see cref="IKeyword" /> to a <see cref="IKeywordTypeContainer" /> instance.
    /// </summary>
    /// <param name="keyword">The <see cref="IKeyword" /> instance to be added.</param>
    /// <exception cref="ArgumentNullException">
    /// The keyword argument is null.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The keyword's object ID is the same as a keyword existing in the collection.
    /// </exception>
    /// <exception cref="NotSupportedException">
    /// The keyword's type is flagged as a MaxValues == 1 or Required == true, and this KeywordTypeContainer
    /// already contains a keyword for the KeywordType.
    /// </exception>
    /// <exception cref="InvalidOperationException">This container is read-only. You may not add keywords to it.</exception>
    void AddKeyword(IKeyword keyword);
    /// <summary>
    /// Attempts to add the provided keyword instance to the container.
    /// </summary>
    /// <param name="keyword">The keyword instance to add.</param>
    /// <returns>True if the keyword could be added.</returns>
    bool TryAddKeyword(IKeyword keyword);
    /// <summary>
    /// Attempts to add the provided keyword instance to the container.
    /// </summary>
    /// <param name="keyword">The keyword instance to add.</param>
    /// <param name="options">Any options to use when copying keywords.</param>
    /// <param name="failureOptions">Determines what happens when an operation for a keyword fails or not</param>
    /// <returns>True if the keyword could be added.</returns>
    bool TryAddKeyword(IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions);
    /// <summary>
    /// Attempts to retrieve the first keyword instance in the container with the provided type.
    /// </summary>
    /// <param name="keywordType">The type of keyword to find.</param>
    /// <param name="keyword">A reference to the found <see cref="IKeyword" /> instance.</param>
    /// <returns><code>true</code> If a keyword was found.</returns>
    bool TryGetFirstKeyword(IKeywordType keywordType, out IKeyword keyword);

    /// <summary>
    /// Gets all of the keywords contained in this container that are of the specified type.
    /// </summary>
    /// <param name="requestedKeywordType">The keyword type that will be searched for within this container.</param>
    /// <returns>An enumerable object containing the keywords of the specified keyword type.</returns>
    IEnumerable<IKeyword> GetKeywordsOfType(IKeywordType requestedKeywordType);

    /// <summary>
    /// Gets all of the keywords contained in this container that are of the specified type.
    /// </summary>
    /// <param name="requestedKeywordTypes">The keyword types that will be searched for within this container.</param>
    /// <returns>An enumerable object containing the keywords of the specified keyword type.</returns>
    IEnumerable<IKeyword> GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes);

    /// <summary>
    /// The Keywords in the container.
    /// </summary>
    /// <remarks>
    /// Keywords can't be directly added to the returned collection but
    /// they can be modified and removed.  Also note that any changes to
    /// keywords on the item won't be reflected in this collection and
    /// require another call here.
    /// </remarks>
    ICoreObjectList<IKeyword> Keywords { get; }

    /// <summary>
    /// The KeywordRecords in the container.
    /// </summary>
    /// <remarks>
    /// KeywordRecords can't be directly added to the returned collection but
    /// they can be modified and removed.  Also note that any changes to
    /// keyword records on the item won't be reflected in this collection and
    /// require another call here.
    /// </remarks>
    ICoreObjectList<IKeywordRecord> KeywordRecords { get; }

    /// <summary>
    /// The KeywordRecordTypes in the container.
    /// </summary>
    ICoreObjectList<IKeywordRecordType> KeywordRecordTypes { get; }

    /// <summary>
    /// Add a <see cref="IKeywordRecord" /> to a <see cref="IKeywordTypeContainer" /> instance.
    /// </summary>
    /// <param name="keywordRecord">The <see cref="IKeywordRecord" /> instance to be added.</param>
    /// <exception cref="ArgumentNullException">
    /// The keywordRecord argument is null.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The keywordRecord's object ID is the same as a keyword record existing in the collection.
    /// </exception>
    /// <exception cref="InvalidOperationException">This container is read-only. You may not add keyword records to it.</exception>
    void AddKeywordRecord(IKeywordRecord keywordRecord);

    /// <summary>
    /// Attempts to add the provided keywordRecord instance to the container.
    /// </summary>
    /// <param name="keywordRecord">The keywordRecord instance to add.</param>
    /// <returns>True if the keywordRecord could be added.</returns>
    bool TryAddKeywordRecord(IKeywordRecord keywordRecord);

    /// <summary>
    /// Add a <see cref="IKeywordRecord" /> to a <see cref="IKeywordTypeContainer" /> instance.
    /// </summary>
    /// <param name="keywordRecord">The <see cref="IKeywordRecord" /> instance to be added.</param>
    /// <param name="options">Options to use when copying keyword records.</param>
    /// <exception cref="ArgumentNullException">
    /// The keword record argument is null.
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// The keyword record's object ID is the same as a keyword record existing in the collection.
    /// </exception>
    void AddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options);

    /// <summary>
    /// Attempts to remove the provided keyword record <see cref="IKeywordRecord"/> instance from this container.
    /// </summary>
    /// <param name="keywordRecord">The keyword record instance to be removed.</param>
    /// <returns>True if the keyword record was removed.</returns>
    bool TryRemoveKeywordRecord(IKeywordRecord keywordRecord);
  }
}
