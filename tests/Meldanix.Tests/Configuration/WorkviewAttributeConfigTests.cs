/*
 * Builds the WorkView item generator's internal attribute config by reflection from a row holding
 * only an attribute id and flags. It checks the value type the config reports: the UseDataSet flag
 * gives a random value from a data set, and no flags give a random date.
 */
using System;
using FenteLor;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Core.Configuration.Repository;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The WorkView item generator's per-attribute settings, which decide how each generated
    /// object's attribute value is made.
    /// </summary>
    public class WorkviewAttributeConfigTests
    {
        /// <summary>
        /// The config type is found by name in the core assembly. The attribute id is fixed at 1,
        /// so only the flags vary between calls.
        /// </summary>
        private static GeneratorValueTypes ValueTypeOf(long flags)
        {
            Type configType = typeof(SaveContext).Assembly.GetType("Meldanix.Core.Configuration.ItemGenerators.WorkView.WorkviewAttributeConfig");
            object config = Activator.CreateInstance(configType, new wfgenxwvobjattribconfig { attributeid = 1, flags = flags });
            return (GeneratorValueTypes)configType.GetProperty("ValueType").GetValue(config);
        }

        [Fact]
        public void AnAttributeFlaggedForADataSetTakesADataSetValueAndAnUnflaggedOneARandomDate()
        {
            Assert.Equal(GeneratorValueTypes.SelectByRandomValueFromDataSet, ValueTypeOf((long)WFGenXWVObjAttribConfig.UseDataSet));
            // Flags of 0 leave the data set bit clear, and the reported type is RandomDate.
            Assert.Equal(GeneratorValueTypes.RandomDate, ValueTypeOf(0));
        }
    }
}
