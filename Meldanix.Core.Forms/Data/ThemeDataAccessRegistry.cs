using System;

namespace Meldanix.Core.Forms.Data
{
	/// <summary>
	/// Responsible for holding a single instance of <see cref="ThemeDataAccessFactory"/>.
	/// This instance class allows users to override the default theme data access implementation
	/// with their own custom data access object.
	/// </summary>
	public class ThemeDataAccessRegistry
	{
		#region Instance
		/// <summary>
		/// Lazy&lt;T&gt; defaults to thread-safe initialization, so concurrent first calls to
		/// Instance share one registry.
		/// </summary>
		private static readonly Lazy<ThemeDataAccessRegistry> _instance = new Lazy<ThemeDataAccessRegistry>(() => { return new ThemeDataAccessRegistry(); });
		/// <summary>
		/// Gets a singleton instance of the <see cref="ThemeDataAccessRegistry"/>.
		/// </summary>
		public static ThemeDataAccessRegistry Instance { get { return _instance.Value; } }
		#endregion

		/// <summary>
		/// Stays null until InitializeFactory is called; GetService then falls back to the default
		/// factory.
		/// </summary>
		private IThemeDataAccessFactory _factory; //holds the factory

		#region Constructor
		private ThemeDataAccessRegistry() { }
		#endregion

		#region Methods
		/// <summary>
		/// Initializes the singleton with a specified factory.
		/// The factory will be used to create the appropriate data access object
		/// as dictated by the factory.
		/// </summary>
		/// <param name="factory">
		/// The factory used to manufacture objects
		/// with the specific DataSourceName
		/// </param>
		public void InitializeFactory(IThemeDataAccessFactory factory)
		{
			// Passing null restores the default behaviour, since GetService treats a null factory
			// as unset.
			_factory = factory;
		}

		/// <summary>
		/// Provides the requested data access factory stored within this
		/// singleton instance class.  If there is no specified data access factory
		/// this instance class will return the default.
		/// </summary>
		/// <returns>The specified factory instance.</returns>
		public IThemeDataAccessFactory GetService()
		{
			// A new default factory is built on every call while none is set; it is never stored,
			// so a later InitializeFactory still takes effect.
			return _factory ?? new ThemeDataAccessFactory();
		}
		#endregion
	}
}
