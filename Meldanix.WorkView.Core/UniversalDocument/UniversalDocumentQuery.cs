/*
 * Collects search criteria as an ordered list of document type groups, each holding its own key
 * constraints, for a source-specific subclass to run. Both AddDocType overloads append a new group
 * and make it the current one. AddConstraint always writes to the current group, so a doc type
 * must be added first or the current group is still null. AddSearchCriteriaFromObject adds one
 * group for each doc type in the criteria and resolves the object's data through that type's key
 * type map.
 */
using Meldanix;
using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.WorkView.Fake;
using System;
using System.Collections.Generic;
using Meldanix.WorkView.UniversalDocument;

namespace Meldanix.WorkView.Core.UniversalDocument
{
    public class UniversalDocumentQuery : IUniversalDocumentQuery
    {
        protected List<UniversalDocumentQueryGroup> _universalDocumentQueryGroups = new List<UniversalDocumentQueryGroup>();
        protected readonly Meldanix.ISession _session;
        protected readonly IDocumentSource _documentSource;
        protected readonly ISessionDiagnosticsHelper _loggingHelper;
        protected readonly IProviderAccess _providerAccess;
        protected readonly Meldanix.Providers.IDocumentTypeProvider _documentTypeProvider;
        protected UniversalDocumentQueryGroup _currentDocTypeGroup;

        internal UniversalDocumentQuery(ISession session, IDocumentSource documentSource, IProviderAccess providerAccess, Meldanix.Providers.IDocumentTypeProvider documentTypeProvider, ISessionDiagnosticsHelper loggingHelper)
        {
            _session = session;
            _loggingHelper = loggingHelper;
            _providerAccess = providerAccess;
            _documentSource = documentSource;
            _documentTypeProvider = documentTypeProvider;
        }

        internal UniversalDocumentQuery(Meldanix.ISession session, IDocFolder folder, IObject wvObject, IDocumentSource documentSource, IProviderAccess providerAccess, Meldanix.Providers.IDocumentTypeProvider documentTypeProvider, ISessionDiagnosticsHelper loggingHelper) :
            this(session, documentSource, providerAccess, documentTypeProvider, loggingHelper)
        { }

        /// <param name="keyTypeMap">Key Type Map Provider</param>
        /// <param name="wvObject">WorkView Object used for the search</param>
        public void AddConstraints(IAttributeKeyTypeMap keyTypeMap, IObject wvObject)
        {

        }

        public void AddConstraint(string keyName, string value, wvOperator @operator, wvConnector connector = wvConnector.None)
        {
            _currentDocTypeGroup.Constraints.Add(new UniversalDocumentQueryConstraint(keyName, value, @operator, connector));
        }

        /// <summary>
        /// A docTypeID of 0 marks a catch-all group, so no lookup is made and its name stays empty.
        /// Any other ID is looked up among the session's document types to get its name.
        /// </summary>
        public void AddDocType(long docTypeID, wvConnector connector = wvConnector.None)
        {
            string docName = "";

            if (docTypeID != 0) //Don't Query DocTpye Name for catch all, they aren't real doc types.
            {
                
                docName = _documentTypeProvider.GetDocumentTypes(_session).Find(docTypeID).Name;
            }

            _currentDocTypeGroup = new UniversalDocumentQueryGroup(docTypeID, docName, connector);
            _universalDocumentQueryGroups.Add(_currentDocTypeGroup);
        }

        public void AddDocType(Meldanix.IDocumentType docType, wvConnector connector = wvConnector.None)
        {
            _currentDocTypeGroup = new UniversalDocumentQueryGroup(docType, connector);
            _universalDocumentQueryGroups.Add(_currentDocTypeGroup);
        }

        /// <summary>
        /// Only Item2 of the tuple is read. Each entry adds a group with the default connector, and
        /// that group becomes current, so later AddConstraint calls land in the last group added.
        /// </summary>
        public void AddSearchCriteriaFromObject(ISession session, IObject wvObject, (DocumentSourceType, List<IDocFolderDocType>) docCriteria)
        {
            foreach(var dt in docCriteria.Item2)
            {
                AddDocType(dt.DocTypeID);
                IAttributeKeyTypeMap keyMap = _providerAccess.AttributeKeyTypeMapProvider.FromID(session.DataSourceName, dt.KeyMapID);
                tryResolveObjectDataAndCreateKeyValueSet(session, keyMap.ID, wvObject);
                    
            }
        }

        /// <summary>
        /// Fetches the key type map for the session's data source by ID and returns the object's
        /// data resolved through it. An unknown ID raises an ArgumentException that quotes the ID.
        /// </summary>
        private ICoreObjectList<IKeyTypeMapValue> tryResolveObjectDataAndCreateKeyValueSet(Meldanix.ISession session, long keymapID, IObject wvObject)
        {
            IAttributeKeyTypeMap keyMap = _providerAccess.AttributeKeyTypeMapProvider.FromID(session.DataSourceName, keymapID);

            if (keyMap == null)
                throw new ArgumentException("Unable to find AttributeKeytypeMap with ID: " + keymapID.ToString());

            return keyMap.ResolveObjectData(session, wvObject);
        }


        /// <summary>
        /// Returns the live list rather than a copy, so callers see groups added later and can
        /// change it.
        /// </summary>
        public List<UniversalDocumentQueryGroup> GroupedConstraints { get => _universalDocumentQueryGroups;  }


        /// <summary>
        /// Not virtual, so a subclass Execute hides it rather than replacing it, and any call
        /// through this type lands here.
        /// </summary>
        public ICoreObjectList<IObjectDocument> Execute()
        {
            throw new NotImplementedException("Base class does not implement UniversalDocumentQuery.Execute().");
        }
    }
}
