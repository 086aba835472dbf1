/*
 * Keeps a two-way mapping between SystemDocumentTypes values and DocumentType objects in two
 * concurrent dictionaries, which Add fills together and the indexers, ContainsKey and TryGetValue
 * read in either direction.
 */
using System;
using System.Collections.Concurrent;

using Meldanix.Common.Core;

namespace Meldanix.Core
{
	public sealed class SystemDocumentTypeDictionary
	{
		private ConcurrentDictionary<Meldanix.Common.Core.SystemDocumentTypes, DocumentType> _enumToDT =
			new ConcurrentDictionary<Meldanix.Common.Core.SystemDocumentTypes, DocumentType>();
		private ConcurrentDictionary<DocumentType, Meldanix.Common.Core.SystemDocumentTypes> _dTtoEnum =
			new ConcurrentDictionary<DocumentType, Meldanix.Common.Core.SystemDocumentTypes>();

		/// <summary>
		/// A missing key makes the indexer throw KeyNotFoundException; TryGetValue returns false
		/// instead.
		/// </summary>
		public DocumentType this[Meldanix.Common.Core.SystemDocumentTypes item]
		{
			get
			{
				return _enumToDT[item];
			}
		}

		public Meldanix.Common.Core.SystemDocumentTypes this[DocumentType item]
		{
			get
			{
				return _dTtoEnum[item];
			}
		}

		/// <summary>
		/// Casts the Int64 to the enum and writes both maps so lookups agree either way; an
		/// existing key is overwritten, not rejected.
		/// </summary>
		internal void Add(Int64 item, DocumentType dt)
		{
			_enumToDT[(Meldanix.Common.Core.SystemDocumentTypes)item] = dt;
			_dTtoEnum[dt] = (Meldanix.Common.Core.SystemDocumentTypes)item;
		}

		public bool ContainsKey(Meldanix.Common.Core.SystemDocumentTypes item)
		{
			return _enumToDT.ContainsKey(item);
		}

		public bool ContainsKey(DocumentType item)
		{
			return _dTtoEnum.ContainsKey(item);
		}

		public bool TryGetValue(Meldanix.Common.Core.SystemDocumentTypes key, out DocumentType value)
		{
			return _enumToDT.TryGetValue(key, out value);
		}

		public bool TryGetValue(DocumentType key, out Meldanix.Common.Core.SystemDocumentTypes value)
		{
			return _dTtoEnum.TryGetValue(key, out value);
		}
	}
}
