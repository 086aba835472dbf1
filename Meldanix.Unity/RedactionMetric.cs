namespace Meldanix.Unity {
	/// <summary>
	/// Defines the possible ways that a redaction might be interpreted.
	/// </summary>
	public enum RedactionMetric {
		/// <summary>
		/// Coordinates are in logical pixels.
		/// </summary>
		Pixels,

		/// <summary>
		/// Inches.
		/// </summary>
		Inches,

		/// <summary>
		/// Centimeters.
		/// </summary>
		Centimeters
	}
}
