/*
 * Gives one access point to seven providers and a database object, each resolved from the injected
 * service provider only when its property is first read. Each property reads a Lazy field whose
 * factory calls GetRequiredService, so a missing registration surfaces as an exception at first
 * use rather than at construction. Once a value has been stored, later reads return that same
 * instance.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Data;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.WorkView.Core.Facades
{
  using IDocumentProvider = Meldanix.Providers.IDocumentProvider;
  using IFileTypeProvider = Meldanix.Providers.IFileTypeProvider;
  using IKeywordRecordTypeProvider = Meldanix.Providers.IKeywordRecordTypeProvider;
  internal class CoreProviderAccess : ICoreProviderAccess
  {
    /// <summary>
    /// Kept so the lazy factories can read it on first access; construction itself resolves
    /// nothing.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;

    private readonly Lazy<IDocumentProvider> _documentProvider;
    private readonly Lazy<IDocumentQueryProvider> _documentQueryProvider;
    private readonly Lazy<Meldanix.Providers.IDocumentTypeProvider> _documentTypeProvider;
    private readonly Lazy<IFileTypeProvider> _fileTypeProvider;
    private readonly Lazy<IKeywordRecordTypeProvider> _keywordRecordTypeProvider;
    private readonly Lazy<IKeywordTypeProvider> _keywordTypeProvider;
    private readonly Lazy<IPageDataProvider> _pageDataProvider;
    private readonly Lazy<ICoreAbsOnBaseDatabase> _onbaseDatabase;

    public CoreProviderAccess(IServiceProvider serviceProvider)
    {
      Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
      _serviceProvider = serviceProvider;
      // PublicationOnly lets racing first reads each run the factory, but only one result is
      // stored and returned to all of them. A factory that throws is not cached, so the next read
      // tries the resolution again.
      _documentProvider = new Lazy<IDocumentProvider>(() => _serviceProvider.GetRequiredService<IDocumentProvider>(), LazyThreadSafetyMode.PublicationOnly);
      _documentQueryProvider = new Lazy<IDocumentQueryProvider>(() => _serviceProvider.GetRequiredService<IDocumentQueryProvider>(), LazyThreadSafetyMode.PublicationOnly);
      _documentTypeProvider = new Lazy<Meldanix.Providers.IDocumentTypeProvider>(() => _serviceProvider.GetRequiredService<Meldanix.Providers.IDocumentTypeProvider>(), LazyThreadSafetyMode.PublicationOnly);
      _fileTypeProvider = new Lazy<IFileTypeProvider>(() => _serviceProvider.GetRequiredService<IFileTypeProvider>(), LazyThreadSafetyMode.PublicationOnly);
      _keywordRecordTypeProvider = new Lazy<IKeywordRecordTypeProvider>(() => _serviceProvider.GetRequiredService<IKeywordRecordTypeProvider>(), LazyThreadSafetyMode.PublicationOnly);
      _keywordTypeProvider = new Lazy<IKeywordTypeProvider>(() => _serviceProvider.GetRequiredService<IKeywordTypeProvider>(), LazyThreadSafetyMode.PublicationOnly);
      // The order of these assignments carries no meaning, since no factory runs until its
      // property is read.
      _onbaseDatabase = new Lazy<ICoreAbsOnBaseDatabase>(() => _serviceProvider.GetRequiredService<ICoreAbsOnBaseDatabase>(), LazyThreadSafetyMode.PublicationOnly);
      _pageDataProvider = new Lazy<IPageDataProvider>(() => _serviceProvider.GetRequiredService<IPageDataProvider>(), LazyThreadSafetyMode.PublicationOnly);
    }

    /// <summary>
    /// Reads after the first return the stored instance without going back to the service provider.
    /// </summary>
    public IDocumentProvider DocumentProvider => _documentProvider.Value;

    public IDocumentQueryProvider DocumentQueryProvider => _documentQueryProvider.Value;

    public Meldanix.Providers.IDocumentTypeProvider DocumentTypeProvider => _documentTypeProvider.Value;

    public IFileTypeProvider FileTypeProvider => _fileTypeProvider.Value;

    public IKeywordRecordTypeProvider KeywordRecordTypeProvider => _keywordRecordTypeProvider.Value;

    public IKeywordTypeProvider KeywordTypeProvider => _keywordTypeProvider.Value;

    public IPageDataProvider PageDataProvider => _pageDataProvider.Value;

    public ICoreAbsOnBaseDatabase OnBaseDatabase => _onbaseDatabase.Value;
  }
}
