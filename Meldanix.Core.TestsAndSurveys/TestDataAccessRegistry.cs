/*
 * Keeps one lazily created registry whose optional factory, set through InitializeFactory, decides
 * which ITestDataAccessFactory GetService hands out.
 */
using System;
using Meldanix;
using Meldanix.Types;

namespace Meldanix.Core.TestsAndSurveys
{
    public class TestDataAccessRegistry
    {
        public static TestDataAccessRegistry Instance => _instance.Value;

        private static Lazy<TestDataAccessRegistry> _instance = new Lazy<TestDataAccessRegistry>(() =>
        {
            return new TestDataAccessRegistry();
        });

        private ITestDataAccessFactory _factory;

        private TestDataAccessRegistry()
        {
        }

        public void InitializeFactory(ITestDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal ITestDataAccessFactory GetService()
        {
            // With no factory set, each call builds a new TestDataAccessFactory that creates a
            // TestDataAccess for the given data source; passing null to InitializeFactory brings
            // back this default.
            return _factory ?? new TestDataAccessFactory();
        }
    }

    internal class TestDataAccessFactory : ITestDataAccessFactory
    {
        public ITestDataAccess Create(string dataSource)
        {
            return new TestDataAccess(dataSource);
        }
    }
}
