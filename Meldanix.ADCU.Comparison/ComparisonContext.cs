using Meldanix.Data;

namespace Meldanix.ADCU.Comparison
{
	/// <summary>
	/// The comparison context provides access to items that allow database related actions to occur.  
	/// </summary>
	public class ComparisonContext
	{
		internal ComparisonContext(DatabaseContext databaseContext, LoggingAdapter logger)
		{
			Guard.VerifyArgumentNotNull(databaseContext, nameof(databaseContext));
			Guard.VerifyArgumentNotNull(logger, nameof(logger));

			DatabaseContext = databaseContext;
			Logger = logger;
		}

		/// <summary>
		/// Gets a <see cref="DatabaseContext"/> that is used to perform database queries.
		/// </summary>
		public DatabaseContext DatabaseContext { get; }

		/// <summary>
		/// Gets the Logging Adapter.
		/// </summary>
		public LoggingAdapter Logger { get; }
	}
}
