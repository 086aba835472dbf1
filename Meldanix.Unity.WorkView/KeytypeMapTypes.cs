using System;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Object that defines a keytype.
	/// </summary>
	public sealed class Keytype : UnityObject
	{
		#region ctors

		internal Keytype(Meldanix.Unity.Application app) : base(app)
		{
		}

		#endregion
		#region Properties

		/// <summary>
		/// Data address.
		/// </summary>
		public string DataAddress { get; internal set; }

		/// <summary>
		/// Unique ID of this type of keyword.
		/// </summary>
		public long ID { get; internal set; }

		/// <summary>
		/// The ID of the keyword attribute within the data source associated with the keytype.
		/// </summary>
		public long KeyWordNum { get; internal set; }

		/// <summary>
		/// Operator to use on keytype.
		/// </summary>
		public Operator Operator { get; internal set; }

		/// <summary>
		/// Name of the keytype.
		/// </summary>
		public string Value { get; internal set; }

		#endregion
	}

	/// <summary>
	/// A thread-safe list of <see cref="Keytype"/>s
	/// </summary>
	public sealed class KeytypeList : IndexedList<Keytype>
	{
		/// <summary>
		/// Class constructor
		/// </summary>
		internal KeytypeList()
		{
		}
	}

	/// <summary>
	/// Represents a <see cref="Keytype"/> map
	/// </summary>
	public sealed class KeytypeMap : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		#region Class ctor

		internal KeytypeMap(Meldanix.Unity.Application app)
			: base(app)
		{
		}

		#endregion
		#region Properties

		/// <summary>
		/// The ID of the class this map belongs to.
		/// </summary>
		public long ClassID { get; internal set; }

		/// <summary>
		/// Gets the keytypes associated to a <see cref="KeytypeMap"/>.
		/// </summary>
		/// <returns>The Keytypes associated to the associate keytype map.</returns>
		public KeytypeList Keytypes
		{
			// Every read calls the service again and replaces the stored list; nothing is cached
			// between reads.
			get
			{
				_keyTypeList = Application.CoreContext.KeytypeMapServiceAccess.GetKeyTypes(ID);
				return _keyTypeList;
			}
		}

		/// <summary>Identifier used internally.</summary>
		public long ID { get; internal set; }

		/// <summary>Name of the keytype map.</summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Only the Keytypes getter writes this field, and that getter never reads it back.
		/// </summary>
		private KeytypeList _keyTypeList;

		#endregion
	}

	/// <summary>
	/// A thread-safe list of <see cref="KeytypeMap"/>s
	/// </summary>
	public class KeytypeMapList : NameOnlySearchableIndexedList<KeytypeMap>
	{
		/// <summary>
		/// The service-backed subclass passes the owning application in here, and it uses it for
		/// caching and service calls.
		/// </summary>
		internal Meldanix.Unity.Application Application;

		/// <summary>
		/// Class constructor
		/// </summary>
		internal KeytypeMapList()
		{
		}
		/// <summary>
		/// Class constructor
		/// </summary>
		internal KeytypeMapList(Meldanix.Unity.Application application)
		{
			Application = application;
		}
	}
}
