namespace Meldanix.Unity
{
	/// <summary>
	/// This product will install itself differently based on what type of system it gets
	/// installed on.  The system attribute serves as a setting to turn on and off of behaviors
	/// that should only be active in a certain system.
	/// </summary>
	internal enum SystemType : long
	{
		/// <summary>A value to reflect the system type is unknown</summary>
		Unknown = 0,
		/// <summary>An enterprise production version OnBase system</summary>
		Production = 1,
		/// <summary>A dealer copy of a system</summary>
		Dealer = 2,
		/// <summary>A pilot copy of a system</summary>
		Pilot = 3,
		/// <summary>A DR copy of a system</summary>
		DisasterRecover = 4,
		/// <summary>A demonstration copy of a system</summary>
		Demo = 5,
		/// <summary>A development copy of a system</summary>
		Development = 6
	}
}
