namespace Meldanix.Unity
{
	/// <summary>
	/// Represents an institution
	/// </summary>
	public class Institution : UnityObject
	{
		/// <summary>
		/// ID of institution
		/// </summary>
		public long ID { get; internal set; }

		/// <summary>
		/// Name of institution
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Construct Institution object
		/// </summary>
		/// <param name="application"></param>
		internal Institution(Application application) : base(application) { }
    }
}
