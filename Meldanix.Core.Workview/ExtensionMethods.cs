using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Data;
using Microsoft.Extensions.DependencyInjection.Extensions;
using ICoreAbsOnBaseDatabase =
	Meldanix.WorkView.CoreAbstractions.Meldanix.Data.ICoreAbsOnBaseDatabase;

namespace Meldanix.Core.Workview
{
	public static class ExtensionMethods
	{
		#region Public Functions

		/// <summary>
		/// Registers nothing; the collection is left unchanged.
		/// </summary>
		public static void AddWorkViewServices(
			this Microsoft.Extensions.DependencyInjection.IServiceCollection coll)
		{
		}

		/// <summary>
		/// Use this extension method to register WorkView's 'core abstractions'
		/// in your application's dependency injection container. Each
		/// abstraction is only added if no registration for it exists yet.
		/// 
		/// Adding WorkView's core abstractions to your dependency code will
		/// register core abstractions for the following purposes:
		/// 
		/// <list type="bullet">
		/// <item><description>Access localized WorkView configuration items</description></item>
		/// <item><description>Access legacy WorkView functionality</description></item>
		/// <item><description>Access WorkView localized strings</description></item>
		/// <item><description>Query the OnBase database</description></item>
		/// </list>
		/// </summary>
		public static Microsoft.Extensions.DependencyInjection.IServiceCollection
			AddWorkViewCoreDependencyServices(
				this Microsoft.Extensions.DependencyInjection.IServiceCollection coll)
		{
			// TryAddSingleton leaves any existing registration in place, so a host can register
			// its own implementation first to override one.
			coll.TryAddSingleton<ICoreAbsLocalizedConfigItemProvider,
				global::Meldanix.Core.WorkView.CoreAbstractions.Meldanix.Core.CoreAbsLocalizedConfigItemProvider>();
			coll.TryAddSingleton<Meldanix.WorkView.ILegacyWorkView, LegacyWorkView>();
			coll
				.TryAddSingleton<
					Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings,
					CoreAbstractions.Meldanix.Localization.CoreAbsStrings>();

			// The order of these registrations does not matter, since each is checked
			// independently for an existing registration.
			coll.TryAddSingleton<ICoreAbsOnBaseDatabase,
				CoreAbstractions.Meldanix.Data.CoreAbsOnBaseDatabase>();
			// Returning the collection allows chained registration calls.
			return coll;
		}

		/// <summary>
		/// Direct cast: throws InvalidCastException for any ISession implementation that is not a
		/// Session.
		/// </summary>
		public static Session BadCast(this Meldanix.ISession session)
		{
			return (Session) session;
		}

		#endregion
	}
}
