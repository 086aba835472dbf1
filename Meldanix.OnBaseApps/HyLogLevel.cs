namespace Meldanix.OnBaseApps
{
	/// <summary>
	/// Log levels used for HyLog calls.
	/// </summary>
	/// <remarks>
	/// These will be exposed to the OnBaseApps Private API, so they are
	/// declared here rather than in the specific OnBaseApps Private API's namespace.
	/// The Meldanix.OnBaseApps private API's will remain unaffected.
	/// See iGoInterop HyLogLevel for moreled information
	/// </remarks>
	public enum HyLogLevel : int
	{
		/// <summary>
		/// Use for error situations resulting in some operation not being successful.
		/// </summary>
		Error = 1,
		/// <summary>
		/// Use for situations that were anticipated, but could lead to unexpected results.
		/// </summary>
		Warn = 2,
		/// <summary>
		/// Use only for important information that should be logged all the time.
		/// </summary>
		Info = 3,
	}
}
