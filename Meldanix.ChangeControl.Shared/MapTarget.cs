using System.Runtime.CompilerServices;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;

[assembly: InternalsVisibleTo("Meldanix.ChangeControl.Tests")]
namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// A designation of a map target, sufficient for identifying a target instance on the
	/// import server.
	/// </summary>
	public class MapTarget
	{
		/// <summary>
		/// The name of the table that the referenced ID refers to.
		/// </summary>
		public string TableName { get; }

		/// <summary>
		/// The object ID of the target table row.
		/// </summary>
		public long ID { get; }

		/// <summary>
		/// The unique ID of the map.
		/// </summary>
		public string MapID { get; }

		/// <summary>
		/// The deprecated instance name. This usually has the same value as DisplayName,
		/// but this is negated by the next property.
		/// </summary>
		public Name Name { get; }

		/// <summary>
		/// The deprecated instance name. This usually has the same value as DisplayName,
		/// but this is negated by the next property.
		/// </summary>
		public string RealName => Name.Real;

		/// <summary>
		/// The instance display name.
		/// </summary>
		public string DisplayName => Name.Display;

		/// <summary>
		/// Constructs a MapTarget instance using the object id, Tuple of unique and display names,
		/// and table name.
		/// </summary>
		/// <param name="id">The object id of the target table row.</param>
		/// <param name="name">The Name of the map target.</param>
		/// <param name="tableName">The name of the table that the referenced ID refers to.</param>
		public MapTarget(long id, Name name, string tableName)
		{
			// ID and TableName identify the target; the name is carried along only for display and
			// lookup.
			ID = id;
			Name = name;
			TableName = tableName;
			// MapID joins the id and the table name with no separator, for example 12 and "Table"
			// give "12Table".
			MapID = ID.ToString() + TableName;
		}

		/// <summary>
		/// Constructs a MapTarget instance using the object id and table name.
		/// </summary>
		/// <param name="id">The object id of the target table row.</param>
		/// <param name="tableName">The name of the table that the referenced ID refers to.</param>
		public MapTarget(string tableName, long id) : this(id, Name.Empty, tableName) { }

		/// <summary>
		/// Constructs a MapTarget instance using the object id, name, and table name. While the name
		/// is passed in as a single string here, this will remain a non-Tuple instance. This should
		/// only be used in cases where the name does not need to match for identity, it will be
		/// considered identical to any MapTarget with the same ID and TableName.
		/// </summary>
		/// <param name="id">The object id of the target table row.</param>
		/// <param name="name">The name for the instance.</param>
		/// <param name="tableName">The name of the table that the referenced ID refers to.</param>
		public MapTarget(long id, string name, string tableName) : this(id, new Name(name), tableName) { }

		/// <summary>
		/// Constructs a MapTarget instance using the object id, Tuple of unique and display names,
		/// and table name.
		/// </summary>
		/// <param name="id">The object id of the target table row.</param>
		/// <param name="uniqueName">The deprecated name value, usually this matches the Name value, but
		/// due to how the exports have changed, it might not match. Do not use this instance and
		/// instead use the Name instance.</param>
		/// <param name="displayName">The non-unique display name.</param>
		/// <param name="tableName">The name of the table that the referenced ID refers to.</param>
		public MapTarget(long id, string uniqueName, string displayName, string tableName)
			: this(id, new Name(displayName, uniqueName), tableName) { }

		/// <summary>
		/// Converts this to an ObjectIdentifier instance using the MaxNumKey value for the column to search
		/// on.
		/// </summary>
		/// <returns>The identifier of the target row.</returns>
		public ObjectIdentifier ToIdentifier()
		{
			// The table must have a max-num-key column, and the id is written as that column's
			// value in decimal text.
			DatabaseColumn column = TableTagManager.GetTableTags(TableName).GetMaxNumKeyColumn();
			return new ObjectIdentifier(TableName, column, ID.ToString());
		}

		/// <summary>
		/// Converts a ObjectIdentifier to a MapTarget instance, assuming that the identifier
		/// refers to a number key.
		/// </summary>
		/// <param name="id">The object identifier to convert to a map target.</param>
		/// <returns><see cref="MapTarget"/> instance.</returns>
		public static MapTarget FromIdentifier(ObjectIdentifier id) =>
			new MapTarget(id.TableName, long.Parse(id.ColumnValue));

		/// <summary>
		/// Clones a MapTarget instance while changing the display and unique names of the output instance to the arguments specified.
		/// </summary>
		/// <param name="name">The name to set the instance to. While it is not practically enforced, this should be a unique name (not used by any other instance of mapped type in the map) to avoid collisions on lookup / identification.</param>
		/// <returns>A clone of the current instance with the name changed to the specified value.</returns>
		public MapTarget WithName(Name name)
		{
			// Only the name changes, so MapID stays the same as in the source instance.
			return new MapTarget(ID, name, TableName);
		}
	}
}
