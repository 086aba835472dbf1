using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// Pairs a map target with the row data belonging to it.
	/// </summary>
	public class TargetAndData
	{
		/// <summary>
		/// The map target.
		/// </summary>
		public MapTarget Target { get; }

		/// <summary>
		/// The row data of the target.
		/// </summary>
		public DatabaseRow Data { get; }

		/// <summary>
		/// Creates a new instance of the class "TargetAndData".
		/// </summary>
		public TargetAndData(MapTarget target, DatabaseRow data)
		{
			// Target and data are kept as given, with no check that the row belongs to the target.
			Target = target;
			Data = data;
		}
	}
}
