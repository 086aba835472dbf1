namespace Meldanix.Unity
{
	/// <summary>
	/// Enumerated list of QueryWarningLevel values.
	/// </summary>
	public enum QueryWarningLevel
	{
		/// <summary>
		/// Un-Initializer
		/// </summary>
		Uninitialized = -1,

		/// <summary>
		/// 0 - Do not Warn
		/// </summary>
		WarnNone,

		/// <summary>
		/// 1 - Warn, Run if either date or keyword has been entered
		/// </summary>
		WarnAndRunEitherDateOrKeywordRequired,

		/// <summary>
		/// 2 - Warn, Run only if date has been entered by user
		/// </summary>
		WarnAndRunDateRequired,

		/// <summary>
		/// 3 - Warn, Run only if keyword has been entered by user
		/// </summary>
		WarnAndRunKeywordRequired,

		/// <summary>
		/// 4 - Warn, Run only if both date and Keyword have been entered
		/// </summary>
		WarnAndRunBothDateAndKeywordRequired,

		/// <summary>
		/// 5 - Warn, Do not run if either date or keyword has not been entered
		/// </summary>
		WarnAndCancelEitherDateOrKeywordRequired,

		/// <summary>
		/// 6 - Warn, Do not run if date has not been entered
		/// </summary>
		WarnAndCancelDateRequired,

		/// <summary>
		/// 7 - Warn, Do not run if Keyword hasn't been entered
		/// </summary>
		WarnAndCancelKeywordRequired,

		/// <summary>
		/// 8 - Warn, Don't run if both date and keyword haven't been entered
		/// </summary>
		WarnAndCancelBothDateAndKeywordRequired,
	}
}
