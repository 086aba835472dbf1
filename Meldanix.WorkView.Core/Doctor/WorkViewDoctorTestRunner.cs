namespace Meldanix.WorkView.Core.Doctor
{
    using Meldanix.Common;
    using Meldanix.Common.Core.WorkView;
    using Meldanix.Logging;
    using Meldanix.WorkView.Attributes;
    using Meldanix.WorkView.Providers;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Defines a specialized attribute used to mark a class as being a test
    /// for what a Workview data source doctor tests.
    /// </summary>
    /// <remarks>
    /// This attribute may be inherited, but cannot be specified multiple times.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    internal class WorkViewDoctorTestAttribute : Attribute
    {
        private WorkViewDoctorTests _test;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkViewDoctorTestAttribute"/> class.
        /// </summary>
        /// <param name="test">The test.</param>
        public WorkViewDoctorTestAttribute(WorkViewDoctorTests test)
        {
            _test = test;
        }

        /// <summary>
        /// Gets the test.
        /// </summary>
        public WorkViewDoctorTests Test
        {
            get
            {
                return _test;
            }
        }
    }

    /// <summary>
    /// Class for running tests against the current WorkView data source and flagging problems.
    /// </summary>
    internal class TestRunner : IWorkViewTestRunner
    {
        /// <summary>
        /// Filled once by the static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<WorkViewDoctorTests, Type> _tests;
        private WVResultsLog _log;
        private readonly IDoctorTestFactory _doctorTestFactory;
        private readonly IDataSourceCacheProvider _dataSourceCacheProvider;

        static TestRunner()
        {
            LoadTests();
        }

        private static void LoadTests()
        {
            _tests = new Dictionary<WorkViewDoctorTests, Type>();
            Assembly currentAssembly = Assembly.GetExecutingAssembly();

            // Find tests and save them in our dictionary.
            foreach (Type type in Meldanix.Workflow.Shared.AssemblyExtensions.GetLoadableTypes(currentAssembly))
            {
                // Inherited attributes are not considered (false), so only a class that carries
                // the attribute itself is registered.
                if (type.GetCustomAttributes(typeof(WorkViewDoctorTestAttribute), false).Length > 0)
                {
                    WorkViewDoctorTestAttribute testAttribute = (WorkViewDoctorTestAttribute)type.GetCustomAttributes(typeof(WorkViewDoctorTestAttribute), false).FirstOrDefault();
                    // Add throws on a duplicate key; two classes marking the same test would make
                    // the type initializer fail, and TestRunner would then be unusable.
                    _tests.Add(testAttribute.Test, type);
                }
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="TestRunner"/> class.
        /// </summary>
        public TestRunner(
            IDoctorTestFactory doctorTestFactory,
            IDataSourceCacheProvider dataSourceCacheProvider)
        {
            // One log per runner instance, so every call to Run appends to the same results.
            _log = new WVResultsLog();

            _doctorTestFactory = doctorTestFactory;
            _dataSourceCacheProvider = dataSourceCacheProvider;
        }

        /// <inheritdoc />
        public async Task<WVResultsLog> Run(ISession session, IProgress<WVDoctorProgressInfo> progress, WorkViewDoctorTests tests, WorkViewDoctorMode mode, CancellationToken cancellation)
        {
            // Strips the grouped data-object tests out of the flags in place, so the loop below
            // only sees standalone tests.
            Dictionary<Type, List<WorkViewDoctorTests>> dataObjectType2TestKinds = getDataObjectTestSectionsAndRemoveThem(ref tests);
            IWorkViewDoctorTest tableUpdater = _doctorTestFactory.GetTableUpdateTests(session.DataSourceName, dataObjectType2TestKinds);
            // The grouped table updates always run first, even when nothing was grouped.
            await tableUpdater.RunAsync(progress, _log, mode, cancellation);

            // HasFlag is also true for a zero-valued member and for composite members whose bits
            // are all set, so those values can show up here as well.
            IEnumerable<Enum> testParts = Enum.GetValues(tests.GetType()).Cast<Enum>().Where(e => tests.HasFlag(e));
            foreach (Enum testPart in testParts)
            {
                try
                {
                    // The cache is cleared before each test so a test does not read data that an
                    // earlier test changed.
                    _dataSourceCacheProvider.ClearDataSourceCache(session.DataSourceName);

                    WorkViewDoctorTests workViewDoctorTest = (WorkViewDoctorTests)Enum.Parse(typeof(WorkViewDoctorTests), testPart.ToString());
                    IWorkViewDoctorTest doctorTest = _doctorTestFactory.GetStandardTestForType(session, workViewDoctorTest);
                    await doctorTest.RunAsync(progress, _log, mode, cancellation);
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }

            return _log;
        }

        /// <summary>
        /// Scan the selected tests and determine which tests can be grouped by a Data Object.
        /// This method then removes those tests from the test list and replaces them with those
        /// grouped table test sections.
        /// </summary>
        /// <param name="testsToPerform">
        /// The altered set of tests that will need execution (by IDoctorTest implementations) after
        /// the grouped tests have been removed.
        /// </param>
        /// <returns>A map from Data Object Type to all doctor tests with an attributes stipulating that type.</returns>
        private Dictionary<Type, List<WorkViewDoctorTests>> getDataObjectTestSectionsAndRemoveThem(ref WorkViewDoctorTests testsToPerform)
        {
            Type type = typeof(WorkViewDoctorTests);
            Dictionary<Type, List<WorkViewDoctorTests>> dataObjectType2Tests = new Dictionary<Type, List<WorkViewDoctorTests>>();

            foreach (WorkViewDoctorTests doctorTest in Enum<WorkViewDoctorTests>.GetValues())
            {
                // Enum values are walked in declaration order, and this fixes the order of tests
                // in each group.
                if (testsToPerform.IsFlagSet(doctorTest))
                {
                    MemberInfo[] memInfo = type.GetMember(doctorTest.ToString());
                    if (memInfo.Length > 0)
                    {
                        object[] attributes = memInfo[0].GetCustomAttributes(typeof(WorkViewDoctorDataObjectTestAttribute), false);
                        if (attributes.Length > 0)
                        {
                            // Only the first attribute is read; AllowMultiple on that attribute is
                            // not shown here.
                            Type dataObjectType = ((WorkViewDoctorDataObjectTestAttribute) attributes[0]).DataObjectType;
                            List<WorkViewDoctorTests> testSection;
                            if (!dataObjectType2Tests.TryGetValue(dataObjectType, out testSection))
                            {
                                testSection = new List<WorkViewDoctorTests>();
                                dataObjectType2Tests.Add(dataObjectType, testSection);
                            }

                            // Cleared only when the member carries the data-object attribute; all
                            // other set flags stay for standalone execution.
                            testsToPerform = testsToPerform & ~doctorTest;
                            testSection.Add(doctorTest);
                        }
                    }
                }
            }

            return dataObjectType2Tests;
        }
    }
}
