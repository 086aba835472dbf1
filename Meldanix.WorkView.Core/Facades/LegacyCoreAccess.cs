/*
 * Gives access to the localized config item provider and the legacy work view. Each is resolved
 * from the service provider only when its property is first read, and cached after that.
 */
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading;

namespace Meldanix.WorkView.Core.Facades
{
	internal class LegacyCoreAccess : ILegacyCoreAccess
	{
		public LegacyCoreAccess(IServiceProvider serviceProvider)
		{
			Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));

			_serviceProvider = serviceProvider;

			// PublicationOnly lets concurrent first reads each resolve while keeping one result; a
			// failed resolution is not cached and is retried on the next read.
			_localizedConfigItemProvider = new Lazy<ICoreAbsLocalizedConfigItemProvider>(
				() => _serviceProvider.GetRequiredService<ICoreAbsLocalizedConfigItemProvider>(),
				LazyThreadSafetyMode.PublicationOnly);
			_legacyWorkView = new Lazy<ILegacyWorkView>(
				() => _serviceProvider.GetRequiredService<ILegacyWorkView>(),
				LazyThreadSafetyMode.PublicationOnly);
		}

		private readonly Lazy<ICoreAbsLocalizedConfigItemProvider> _localizedConfigItemProvider;
		public ICoreAbsLocalizedConfigItemProvider LocalizedConfigItemProvider
		{
			get { return _localizedConfigItemProvider.Value; }
		}

		private readonly Lazy<ILegacyWorkView> _legacyWorkView;
		public ILegacyWorkView WorkView
		{
			get { return _legacyWorkView.Value; }
		}

		private readonly IServiceProvider _serviceProvider;
	}
}
