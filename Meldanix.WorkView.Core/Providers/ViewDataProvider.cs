/*
 * Builds IViewData instances for a session and class, or for the objects related to one through an
 * attribute, by passing its injected collaborators into ViewData. It holds no state beyond its
 * five dependencies, and the constructor requires all of them to be non-null. Plain creation
 * constructs a ViewData directly. The related and embedded-filter variants go through ViewData's
 * static factories with the view data service.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Provider for <see cref="IViewData"/> instances.
	/// </summary>
	internal class ViewDataProvider : IViewDataProvider
	{
		private readonly IDataAccessFacade _dataAccessFacade;
		/// <summary>
		/// Supplies the helper object factory, the transient resolver factory and the
		/// LegacyWorkView handle that ViewData needs.
		/// </summary>
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IProviderAccess _providerAccess;
		private readonly IServiceAccess _serviceAccess;
		private readonly IComponentManager _componentManager;

		public ViewDataProvider(
			IDataAccessFacade dataAccessFacade,
			IDataObjectHelper dataObjectHelper,
			IProviderAccess providerAccess,
			IServiceAccess serviceAccess,
			IComponentManager componentManager)
		{
			Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
			Guard.VerifyArgumentNotNull(serviceAccess, nameof(serviceAccess));
			Guard.VerifyArgumentNotNull(componentManager, nameof(componentManager));

			_dataAccessFacade = dataAccessFacade;
			_dataObjectHelper = dataObjectHelper;
			_providerAccess = providerAccess;
			_serviceAccess = serviceAccess;
			_componentManager = componentManager;
		}

		/// <summary>
		/// The filter defaults to null and is forwarded unchanged as the last ViewData argument.
		/// </summary>
		public IViewData CreateViewData(ISession session, IClass @class, GenericDataObject genericDataObject, IFilter filter = null)
		{
			return new ViewData(
				_providerAccess,
				_dataObjectHelper.HelperObjectFactory,
				_serviceAccess,
				session,
				@class,
				genericDataObject,
				_componentManager,
				_dataObjectHelper.LegacyWorkView,
				_dataObjectHelper.TransientResolverFactory,
				filter);
		}

		/// <summary>
		/// Passes the screen and the related attribute and object ids to ViewData's static factory,
		/// together with the view data service.
		/// </summary>
		public IViewData GetRelatedViewData(ISession session, IScreen screen, long relatedAttributeId, long relatedObjectId)
		{
			return ViewData.GetRelatedViewData(
				_serviceAccess.ViewDataService,
				_componentManager,
				_providerAccess,
				session,
				screen,
				relatedAttributeId,
				relatedObjectId,
				_dataObjectHelper.LegacyWorkView);
		}

		/// <summary>
		/// Differs from GetRelatedViewData only in also passing the class to the static factory.
		/// </summary>
		public IViewData GetEmbeddedFilterRelatedViewData(ISession session, IClass @class, IScreen screen, long relatedAttributeId, long relatedObjectId)
		{
			return ViewData.GetEmbeddedFilterRelatedViewData(
				_serviceAccess.ViewDataService,
				_componentManager,
				_providerAccess,
				session,
				@class,
				screen,
				relatedAttributeId,
				relatedObjectId,
				_dataObjectHelper.LegacyWorkView);
		}
	}
}
