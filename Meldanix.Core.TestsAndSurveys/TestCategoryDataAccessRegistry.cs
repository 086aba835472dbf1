using System;

namespace Meldanix.Core.TestsAndSurveys
{
	/// <summary>
	/// Implements singleton pattern to return a factory to retrieve test category data access services
	/// </summary>
	public class TestCategoryDataAccessRegistry
	{
		/// <summary>
		/// Lazy gives thread-safe, one-time creation of the singleton.
		/// </summary>
		private static Lazy<TestCategoryDataAccessRegistry> _instance = new Lazy<TestCategoryDataAccessRegistry>(() => new TestCategoryDataAccessRegistry());

		public static TestCategoryDataAccessRegistry Instance
		{
			get
			{
				return _instance.Value;
			}
		}

		private ITestCategoryDataAccessFactory _factory;

		private TestCategoryDataAccessRegistry() { }

		public void InitializeFactory(ITestCategoryDataAccessFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// Until InitializeFactory supplies a factory, each call returns a new default factory.
		/// Passing null restores this default behaviour.
		/// </summary>
		internal ITestCategoryDataAccessFactory GetService()
		{
			if(_factory == null)
			{
				return new TestCategoryDataAccessFactory();
			}
			return _factory;
		}
	}
}
