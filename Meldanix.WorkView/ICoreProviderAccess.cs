/*
 * Gives one place to read eight core providers, each through a get-only property; the using
 * aliases fix which namespace's IDocumentProvider, IFileTypeProvider and
 * IKeywordRecordTypeProvider are meant, and DocumentTypeProvider names its namespace in full.
 */
using Meldanix.Data;

using Meldanix.Providers;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Data;

namespace Meldanix.WorkView
{
  using IDocumentProvider = Meldanix.Providers.IDocumentProvider;
  using IFileTypeProvider = Meldanix.Providers.IFileTypeProvider;
  using IKeywordRecordTypeProvider = Meldanix.Providers.IKeywordRecordTypeProvider;
  /// <summary>
  /// Gathers the core providers that are reached from this layer.
  /// </summary>
  public interface ICoreProviderAccess
  {
    IDocumentProvider DocumentProvider { get; }

    IKeywordTypeProvider KeywordTypeProvider { get; }

    IKeywordRecordTypeProvider KeywordRecordTypeProvider { get; }

    Meldanix.Providers.IDocumentTypeProvider DocumentTypeProvider { get; }

    IFileTypeProvider FileTypeProvider { get; }

    IPageDataProvider PageDataProvider { get; }

    ICoreAbsOnBaseDatabase OnBaseDatabase { get; }

    IDocumentQueryProvider DocumentQueryProvider { get; }
  }
}
