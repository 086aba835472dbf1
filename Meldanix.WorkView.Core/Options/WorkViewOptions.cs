namespace Meldanix.WorkView.Core.Options
{
	/// <summary>
	/// Options that determine the behavior and configuration of the WorkView.Core library.
	/// </summary>
	public class WorkViewOptions
	{
		/// <summary>
		/// Initializes a new <see cref="WorkViewOptions" /> with default values.
		/// </summary>
		public WorkViewOptions()
		{
			// The default matches the fallback in ConfigureDefaultWorkViewOptions, so options
			// behave the same whether or not that configurator runs.
			Platform = Platforms.ClassicClient;
		}

		/// <summary>
		/// Gets or sets the <see cref="Platforms"/> for the operation of WorkView.Core.
		/// </summary>
		public Platforms Platform { get; set; }
	}
}
