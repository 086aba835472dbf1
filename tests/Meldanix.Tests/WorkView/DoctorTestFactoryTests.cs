/*
 * Builds the internal DoctorTestFactory through reflection and checks, by type name, the object it
 * returns. Data object updates grouped by table type come back as a TableUpdater. A single
 * standalone test comes back as its own test class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The WorkView doctor's choice of what runs for each test a run selects.
    /// </summary>
    public class DoctorTestFactoryTests
    {
        /// <summary>
        /// Looked up by name in the assembly that defines IDataObjectHelper.
        /// </summary>
        private static readonly Type FactoryType = typeof(IDataObjectHelper).Assembly.GetType("Meldanix.WorkView.Core.Doctor.DoctorTestFactory");

        /// <summary>
        /// Fills every parameter of the first public constructor with a fake of its type. The
        /// IDataObjectHelper parameter gets a helper whose ProviderAccess answers a fake
        /// IProviderAccess.
        /// </summary>
        private static object NewFactory()
        {
            IDataObjectHelper helper = Fakes.Of<IDataObjectHelper>((name, args) => name == "get_ProviderAccess" ? Fakes.Of<IProviderAccess>() : null);
            ConstructorInfo constructor = FactoryType.GetConstructors()[0];
            return constructor.Invoke(constructor.GetParameters()
                .Select(p => p.ParameterType == typeof(IDataObjectHelper) ? helper : Fakes.Of(p.ParameterType)).ToArray());
        }

        [Fact]
        public void TheDataObjectUpdatesARunSelectsAreFound()
        {
            // Two table types, with three selected update tests between them.
            var selected = new Dictionary<Type, List<WorkViewDoctorTests>>
            {
                { typeof(FenteLor.rmcomponentscript), new List<WorkViewDoctorTests> { WorkViewDoctorTests.RemoveOrphanedScripts, WorkViewDoctorTests.RemoveUnnecessaryWhiteSpaceFromScripts } },
                { typeof(FenteLor.rmcomponentstyles), new List<WorkViewDoctorTests> { WorkViewDoctorTests.ComponentStyles_AddPXWhenNoUnits } },
            };

            // Invoked with the string "ds" and the selection.
            object updater = FactoryType.GetMethod("GetTableUpdateTests").Invoke(NewFactory(), new object[] { "ds", selected });

            Assert.Equal("TableUpdater", updater.GetType().Name);
        }

        /// <summary>
        /// Each case pairs a doctor test value with the class name expected back.
        /// </summary>
        [Theory]
        [InlineData(WorkViewDoctorTests.CheckForAttributesWithMismatchedDatasetValueDatasource, "FieldsCheckForMismatchedDatasetValueDatasource")]
        [InlineData(WorkViewDoctorTests.CheckPaddingInCompositeKey_Oracle, "CheckForPaddingInCompositeKey")]
        public void AStandaloneTestARunSelectsIsFound(WorkViewDoctorTests test, string expected)
        {
            // A fake session with no members answered.
            object doctorTest = FactoryType.GetMethod("GetStandardTestForType").Invoke(NewFactory(), new object[] { Fakes.Of<ISession>(), test });

            Assert.Equal(expected, doctorTest.GetType().Name);
        }
    }
}
