using Meldanix.Authentication.Interfaces;
using System.Runtime.Serialization;

namespace Meldanix.Authentication.Configuration
{
	/// <summary>
	/// Represents an Application Server configuration read from the
	/// Authenfication Configuration Section.
	/// </summary>
	public class UserPopulation : IUserPopulation
	{
		/// <summary>
		/// Leaves every member null until it is assigned.
		/// </summary>
		public UserPopulation()
		{
		}

		/// <summary>
		/// Copy constructor. Usage terms and providers are passed into new wrapper objects, while
		/// the user store manager instance is shared with the source. UserStoreManager is marked
		/// IgnoreDataMember, so it is left out of data-contract serialization.
		/// </summary>
		public UserPopulation(IUserPopulation pop)
		{
			this.AppServer = pop.AppServer;
			this.ApiBase = pop.ApiBase;
			this.DataSource = pop.DataSource;
			this.Name = pop.Name;
			this.TraceLevel = pop.TraceLevel;
			// Each copy gets its own UsageTerms and AuthenticationProviderCollection objects
			// rather than the source's references.
			this.UsageTerms = new UsageTerms(pop.UsageTerms);
			this.UserStoreManager = pop.UserStoreManager;
			this.Providers = new AuthenticationProviderCollection(pop.Providers);
			this.CallbackFilter = pop.CallbackFilter;
		}

		/// <summary>
		/// Gets or sets the AppServer URL.
		/// </summary>
		/// <value>The Application Server URL.</value>
		public string AppServer { get; set; }

		/// <summary>
		/// Gets or sets the API base path.
		/// </summary>
		/// <value>The API base path.</value>
		public string ApiBase { get; set; }

		/// <summary>
		/// Gets or sets the DataSource.
		/// </summary>
		/// <value>The DataSource.</value>
		public string DataSource { get; set; }

		/// <summary>
		/// Gets or sets the name of the user population.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the authentication providers.
		/// </summary>
		/// <value>The authentication providers.</value>
        public AuthenticationProviderCollection Providers { get; set; }

		/// <summary>
		/// Gets authentication providers.
		/// </summary>
		/// <value>The authentication providers.</value>
		IAuthenticationProviderCollection IUserPopulation.Providers => Providers;

		/// <summary>
		/// Gets or sets the trace level.
		/// </summary>
		/// <value>The trace level.</value>
		public string TraceLevel { get; set; }

		/// <summary>
		/// Gets or sets the Usage Terms.
		/// </summary>
		/// <value>Usage Terms to be presented to the user.</value>
		public UsageTerms UsageTerms { get; set; }

		/// <summary>
		/// Gets Usage Terms.
		/// </summary>
		/// <value>Usage Terms to be presented to the user.</value>
		IUsageTerms IUserPopulation.UsageTerms => UsageTerms;

		/// <summary>
		/// Gets the callback filter.
		/// </summary>
		public ICallbackFilter CallbackFilter { get; }

		/// <summary>
		/// This handles serialization of user store managers in a population when they are loaded
		/// programmatically in ADFS.
		/// </summary>
		[IgnoreDataMember]
		public IUserStoreManager UserStoreManager { get; set; }
	}
}
