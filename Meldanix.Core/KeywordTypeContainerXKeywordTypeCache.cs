using System;
using System.Collections.Generic;
using Meldanix.Core.Data;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// This structure will cache all of the type-keyword relationships for Folders.
    ///
    /// This way we can lookup these relationships without having to query the database.
    /// This will be particularly useful when doing an indexer search, especially one with user actions (thumbnail strip).
    /// Those can all share a common cache, and not have to keep hitting the database like everything does now.
    /// This in particular has the potential to reduce the queries by hundreds.
    /// </summary>
    internal abstract class KeywordTypeContainerXKeywordTypeCache<T, Tlist> 
        where T : class, IKeywordTypeXTypeContainer, new()
        where Tlist : DataObjectList<T>, new()
    {

        //the empty lists we'll use when a Folder has no keyword types
        //can be readonly, as no one will slot anything into this
        static Tlist _emptyList = new Tlist();
		
		string _datasource;
		
		/// <summary>
		/// Field initializers run before this body, so both dictionaries already exist when the
		/// derived LoadAll fills them here, before any derived constructor body runs.
		/// </summary>
		protected KeywordTypeContainerXKeywordTypeCache(string datasource) {
			// A null or empty datasource is rejected before anything is loaded.
			Guard.StringIsNotNullOrEmpty(datasource, "datasource");
			this._datasource = datasource;
			this.LoadAll();
		}
        
        #region Public properties

		/// <summary>
		/// The derived LoadAll needs this to open its data access for the same datasource.
		/// </summary>
		protected string Datasource {
            get {
				return _datasource;
			}
		}
        
        /// <summary>
        /// Contains a dictionary of Keyword Types to their Type Containers.
        /// 
        /// Keyed off the KeywordType's ID.
        /// </summary>
        internal Dictionary<Int64, Tlist> KeyTypeToContainer {
            get { 
				return _keywordTypeToKeywordTypeContainers;
			}
        }
        
        /// <summary>
        /// Contains a dictionary of Type Containers to their child Keyword Types.
        /// 
        /// Keyed off the Type Container's ID.
        /// </summary>
        internal Dictionary<Int64, Tlist> ContainerToKeyType {
            get {
				return _keywordTypeContainerToKeyTypes;
			}
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Unknown keyword type IDs get the shared empty list rather than null, so callers can
        /// iterate without a check but must not add to the result.
        /// </summary>
        internal Tlist GetTypeContainersForKeywordType(KeywordType keywordType)
        {
            Tlist c;
            if (!_keywordTypeToKeywordTypeContainers.TryGetValue(keywordType.ID, out c))
            {
                // Every miss hands out the same static instance, which is marked read-only before
                // it is returned.
                c = _emptyList;
                c.MakeReadOnly();
            }
            return c;
        }

        /// <summary>
        /// This mirrors the keyword type lookup, but is keyed by the container's ID.
        /// </summary>
        internal Tlist GetKeywordTypesForTypeContainer(ICoreObjectIndexedById typeContainer)
        {
            Tlist c;
            if (!_keywordTypeContainerToKeyTypes.TryGetValue(typeContainer.ID, out c))
            {
                c = _emptyList;
                c.MakeReadOnly();
            }
            return c;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Each relationship row is stored in both maps, so the two lookup directions stay
        /// consistent.
        /// </summary>
        Dictionary<Int64, Tlist> _keywordTypeContainerToKeyTypes = new Dictionary<Int64, Tlist>();
        Dictionary<Int64, Tlist> _keywordTypeToKeywordTypeContainers = new Dictionary<Int64, Tlist>();

        #endregion

        /// <summary>
        /// This is called from the base constructor, so overrides must not depend on state set in
        /// their own constructor.
        /// </summary>
        protected abstract void LoadAll();
    }
}
