/*
 * Builds MacroStringManager instances from one of three starting points: a WorkView object, a
 * session, or a filter query with its constraints. The constructor stores the injected
 * dependencies, and each Create method passes them, together with its own input, into a new
 * manager. The class trigger manager factory is not injected; it is fetched from the service
 * provider the first time any Create method runs.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Attributes;
using Meldanix.Logging;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix;
using Meldanix.Core;
using Meldanix.WorkView.Providers;
using Meldanix.Unity.Scripts.Engine;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.WorkView.Core
{
    public class MacroStringManagerFactory : IMacroStringManagerFactory
	{
        private readonly IProviderAccess _providerAccess;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IServiceAccess _serviceAccess;
        private readonly ILegacyWorkView _legacyWorkView;
        /// <summary>
        /// PublicationOnly lets threads that race on the first access each run the lookup, with one
        /// result kept for all later reads. If the lookup throws, the exception is not cached, so
        /// the next access tries again.
        /// </summary>
        private readonly Lazy<IClassTriggerManagerFactory> _classTriggerManagerFactory;
        private readonly IWorkViewContext _workViewContext;
        private readonly IPropertyBagProvider _propertyBagProvider;

        /// <summary>
        /// MacroStringManagerFactory constructor
        /// </summary>
        /// <param name="providerAccess">A provider access instance.</param>
        /// <param name="dataObjectHelper">A data object helper instance.</param>
        /// <param name="serviceAccess">A service access instance.</param>
        /// <param name="workViewContext">A WorkView context instance.</param>
        /// <param name="propertyBagProvider">A property bag provider instance.</param>
        /// <param name="legacyWorkView">A legacy WorkView instance.</param>
        public MacroStringManagerFactory(IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IServiceAccess serviceAccess, IWorkViewContext workViewContext, IPropertyBagProvider propertyBagProvider, ILegacyWorkView legacyWorkView)
        {
            // Arguments are stored as given; this constructor does no null checks.
            _providerAccess = providerAccess;
            _dataObjectHelper = dataObjectHelper;
            _serviceAccess = serviceAccess;
            _legacyWorkView = legacyWorkView;
            _workViewContext = workViewContext;
            _propertyBagProvider = propertyBagProvider;
            // the ClassTriggerManagerFactory needs the MacroStringManagerFactory in creation, so this is done lazy to avoid a loop in the Service Provider
            _classTriggerManagerFactory = new Lazy<IClassTriggerManagerFactory>(() => ServiceProvider.GetRequiredService<IClassTriggerManagerFactory>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Each call builds a new manager with nothing cached, so two calls for the same object
        /// give separate instances.
        /// </summary>
        public IMacroStringManager CreateMacroStringManager(IObject wvObject)
        {
            return new MacroStringManager(wvObject, _providerAccess, _dataObjectHelper, _serviceAccess, _classTriggerManagerFactory.Value, _workViewContext, _propertyBagProvider, _legacyWorkView);
        }

        /// <summary>
        /// Uses the same dependencies as the object overload, but the manager starts from a session
        /// instead of a WorkView object.
        /// </summary>
        public IMacroStringManager CreateMacroStringManager(Meldanix.ISession session)
        {
            return new MacroStringManager(session, _providerAccess, _dataObjectHelper, _serviceAccess, _classTriggerManagerFactory.Value, _workViewContext, _propertyBagProvider, _legacyWorkView);
        }

        /// <summary>
        /// The query, the main constraint and the additional constraints are passed through
        /// unchanged, in that order, ahead of the shared dependencies.
        /// </summary>
        public IMacroStringManager CreateMacroStringManager(IFilterQuery query, IFilterConstraint constraint, IList<IFilterConstraint> additionalConstraints)
        {
            return new MacroStringManager(query, constraint, additionalConstraints, _providerAccess, _dataObjectHelper, _serviceAccess, _classTriggerManagerFactory.Value, _workViewContext, _propertyBagProvider, _legacyWorkView);
        }
    }
}
