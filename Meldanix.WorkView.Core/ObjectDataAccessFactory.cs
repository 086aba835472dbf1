/*
 * Picks and builds the data-access object that reads and writes instances of a WorkView class. The
 * right implementation depends on where the class's data lives. The factory is built once with its
 * shared services and keeps them in read-only fields. Each call resolves or takes an IClass,
 * switches on its ClassType and returns a new data-access object built with that class. The same
 * provider, facade, service and legacy instances are handed to every result, so all data-access
 * objects made by one factory share them.
 */
using Meldanix.WorkView.Core.Data;
using System;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.XmlDataMapping;
using Meldanix.Common;
using System.Diagnostics.CodeAnalysis;
using Meldanix.WorkView.Core.Facades;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Holds no per-call state, so one instance can serve any number of CreateObjectDataAccess
    /// calls.
    /// </summary>
    internal class ObjectDataAccessFactory
        : IObjectInstanceDataAccessFactory
    {
        /// <summary>
        /// Injected dependencies are forwarded as-is to the data-access objects; only some kinds
        /// need the LOB, WCF or encryption services.
        /// </summary>
        private readonly ICompositeKeyService _compositeKeyService;
        private readonly IClassProvider _classProvider;
        private readonly IAttributeProvider _attributeProvider;
        private readonly IObjectFacade _objectFacade;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IWcfDataManagerFactory _wcfDataManagerFactory;
        private readonly ILobDataManagerFactory _lobDataManagerFactory;
        private readonly IServiceAccessPrivate _serviceAccess;
        private readonly IObjectProvider _objectProvider;
        private readonly IAttributeEncryptionService _attributeEncryptionService;

        public ObjectDataAccessFactory(
            ICompositeKeyService compositeKeyService,
            IClassProvider classProvider,
            IAttributeProvider attributeProvider,
            IServiceAccessPrivate serviceAccessPrivate,
            IObjectFacade objectFacade,
            ILobDataManagerFactory lobDataManagerFactory,
            IWcfDataManagerFactory wcfDataManagerFactory,
            IObjectProvider objectProvider,
            ILegacyWorkView legacyWorkView,
            IAttributeEncryptionService attributeEncryptionService)
        {
            // Each guarded argument fails fast here rather than when a data-access object first
            // uses it.
            Guard.VerifyArgumentNotNull(compositeKeyService, nameof(compositeKeyService));
            Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
            Guard.VerifyArgumentNotNull(serviceAccessPrivate, nameof(serviceAccessPrivate));
            Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
            Guard.VerifyArgumentNotNull(lobDataManagerFactory, nameof(lobDataManagerFactory));
            Guard.VerifyArgumentNotNull(wcfDataManagerFactory, nameof(wcfDataManagerFactory));
            Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
            Guard.VerifyArgumentNotNull(attributeEncryptionService, nameof(attributeEncryptionService));

            _compositeKeyService = compositeKeyService;
            _classProvider = classProvider;
            _attributeProvider = attributeProvider;
            _serviceAccess = serviceAccessPrivate;
            _objectFacade = objectFacade;
            _legacyWorkView = legacyWorkView;
            _wcfDataManagerFactory = wcfDataManagerFactory;
            _lobDataManagerFactory = lobDataManagerFactory;
            _objectProvider = objectProvider;
            _attributeEncryptionService = attributeEncryptionService;
        }

        /// <summary>
        /// Convenience overload: turns a data source name and class ID into an IClass, then uses
        /// the same type switch as the IClass overload.
        /// </summary>
        public IObjectInstanceDataAccess CreateObjectDataAccess(
            string dataSourceName,
            long classID)
        {
            // Whatever FromID returns is passed straight on; the switch below reads its ClassType.
            IClass wvClass = _classProvider.FromID(dataSourceName, classID);
            return CreateObjectDataAccess(wvClass);
        }

        public IObjectInstanceDataAccess CreateObjectDataAccess(
            IClass wvClass)
        {
            // ClassType must equal one of the listed values exactly; there is no fallback to a
            // general implementation.
            switch (wvClass.ClassType)
            {
                // Classes whose data is stored natively are the only kind given the attribute
                // encryption service.
                case ClassFlags.NON_EXTERN:
                    return new StandardObjectDataAccess(
                        wvClass,
                        _classProvider,
                        _attributeProvider,
                        _objectFacade,
                        _serviceAccess,
                        _objectProvider,
                        _legacyWorkView,
                        _attributeEncryptionService);
                // External ODBC, linked-server and Unity-script classes take the same set of
                // dependencies and differ only in the implementation created.
                case ClassFlags.ODBCExternal:
                    return new ExternalODBCObjectDataAccess(
                        wvClass,
                        _classProvider,
                        _attributeProvider,
                        _objectFacade,
                        _serviceAccess,
                        _objectProvider,
                        _legacyWorkView);
                case ClassFlags.LinkedExternal:
                    return new ExternalLinkedServerObjectDataAccess(
                        wvClass,
                        _classProvider,
                        _attributeProvider,
                        _objectFacade,
                        _serviceAccess,
                        _objectProvider,
                        _legacyWorkView);
                case ClassFlags.UnityScriptSourced:
                    return new ExternalUnityScriptObjectDataAccess(
                      wvClass,
                      _classProvider,
                      _attributeProvider,
                      _objectFacade,
                      _serviceAccess,
                      _objectProvider,
                      _legacyWorkView);
                // LOB broker classes also get the LOB data manager factory, which none of the
                // other branches receive.
                case ClassFlags.LOBBrokerExternal:
                    return new ExternalLOBBrokerObjectDataAccess(
                        wvClass,
                        _classProvider,
                        _attributeProvider,
                        _objectFacade,
                        _serviceAccess,
                        _lobDataManagerFactory,
                        _objectProvider,
                        _legacyWorkView);
                // WCF-backed classes also get the WCF data manager factory.
                case ClassFlags.WCFExternal:
                    return new ExternalWCFObjectDataAccess(
                        wvClass,
                        _classProvider,
                        _attributeProvider,
                        _objectFacade,
                        _serviceAccess,
                        _wcfDataManagerFactory,
                        _objectProvider,
                        _legacyWorkView);
                // Any other ClassType, including a value that combines several flags, throws, and
                // the message includes the type that was received.
                default:
                    throw new NotImplementedException("Unknown or unsupported class type for CreateObjectDataAccess: " + wvClass.ClassType);
            }
        }
    }
}
