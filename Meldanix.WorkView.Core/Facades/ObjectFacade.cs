/*
 * Groups five object-related services behind one property each, resolving every one lazily from
 * the service provider on first read and caching the result. Because nothing is resolved in the
 * constructor, the facade can be created before any of these services exist. An unregistered
 * service only throws when its property is first used.
 */
using Meldanix.Common;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading;

namespace Meldanix.WorkView.Core.Facades
{
    internal class ObjectFacade : IObjectFacade
    {
        #region Private Members

        #region Lazy properties
        private readonly Lazy<IObjectInstanceDataAccessFactory> _objectDataAccessFactory;
        private readonly Lazy<IObjectFactory> _objectFactory;
        private readonly Lazy<IObjectServicePrivate> _objectService;
        private readonly Lazy<IObjectProvider> _objectProvider;
        private readonly Lazy<IDataObjectHelper> _dataObjectHelper;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Only serviceProvider is checked by Guard. It is captured by all five factories and must
        /// remain usable until each property has been read once.
        /// </summary>
        public ObjectFacade(IServiceProvider serviceProvider)
        {
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));

            _objectDataAccessFactory = new Lazy<IObjectInstanceDataAccessFactory>(
                () => serviceProvider.GetRequiredService<IObjectInstanceDataAccessFactory>(),
                LazyThreadSafetyMode.PublicationOnly);

            _objectFactory = new Lazy<IObjectFactory>(
                () => serviceProvider.GetRequiredService<IObjectFactory>(),
                LazyThreadSafetyMode.PublicationOnly);

            _objectService = new Lazy<IObjectServicePrivate>(
                () => serviceProvider.GetRequiredService<IObjectServicePrivate>(),
                LazyThreadSafetyMode.PublicationOnly);

            _objectProvider = new Lazy<IObjectProvider>(
                () => serviceProvider.GetRequiredService<IObjectProvider>(),
                LazyThreadSafetyMode.PublicationOnly);

            // PublicationOnly in each wrapper means racing first reads may each call
            // GetRequiredService, but all callers get the one stored instance; exceptions are not
            // cached.
            _dataObjectHelper = new Lazy<IDataObjectHelper>(
                () => serviceProvider.GetRequiredService<IDataObjectHelper>(),
                LazyThreadSafetyMode.PublicationOnly);
        }
        #endregion

        #region IObjectFacade Members
        /// <summary>
        /// Each property returns Lazy.Value, so later reads return the instance stored by the first
        /// successful read.
        /// </summary>
        public IObjectInstanceDataAccessFactory ObjectDataAccessFactory => _objectDataAccessFactory.Value;

        public IObjectFactory ObjectFactory => _objectFactory.Value;

        public IObjectServicePrivate ObjectService => _objectService.Value;

        public IObjectProvider ObjectProvider => _objectProvider.Value;

        public IDataObjectHelper DataObjectHelper => _dataObjectHelper.Value;
        #endregion
    }
}
