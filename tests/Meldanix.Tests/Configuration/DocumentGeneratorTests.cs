/*
 * Calls the private TryGenerateDataSetValue of the workflow DocumentGenerator on an instance made
 * without running any constructor. The instance is given only a seeded Random. The config fake
 * reports a prefix but PrefixSet false. Keyword type 9901 is not in the created database, so the
 * value must come back as the empty string, with no prefix.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using FenteLor;
using Meldanix.Core;
using Meldanix.Core.Configuration.ItemGenerators;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Common.Core.Keywords;
using Meldanix.Tests.Data;
using Meldanix.Tests.Workflow;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The workflow item generator that makes documents, with the keyword values it generates, run
    /// against the created database.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class DocumentGeneratorTests
    {
        public DocumentGeneratorTests(CreatedDatabase database)
        {
            Assert.True(database.Created);
        }

        [Fact]
        public void ADataSetKeywordValueLeavesOutAStoredPrefixWhenThePrefixIsTurnedOff()
        {
            Type generatorType = typeof(SaveContext).Assembly.GetType("Meldanix.Core.Configuration.ItemGenerators.Workflow.DocumentGenerator");
            // GetUninitializedObject skips every constructor, so _random is set by hand; seed 1
            // makes any random choice repeatable.
            object generator = FormatterServices.GetUninitializedObject(generatorType);
            generatorType.GetField("_random", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(generator, new Random(1));
            // The fake answers by member name: get_Prefix gives "INV-", get_PrefixSet gives a
            // boxed false, and anything else gives null.
            var config = Fakes.Of<IItemGenenratorConfig>((name, args) => name == "get_Prefix" ? "INV-" : name == "get_PrefixSet" ? (object)false : null);
            var session = (Session)Activator.CreateInstance(typeof(Session), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { CreatedDatabase.DataSourceName, 1L, Guid.NewGuid().ToString(), null }, null);
            // A keyword type the data source does not hold gives a data set of one empty value.
            var keywordType = new KeywordType(new keytypetable { keytypenum = 9901, keytype = "No such keyword" });

            // The fourth slot is the out parameter, and Invoke writes the generated value back
            // into arguments[3].
            var arguments = new object[] { config, keywordType, session, null };
            bool generated = (bool)generatorType.GetMethod("TryGenerateDataSetValue", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(generator, arguments);

            Assert.True(generated);
            Assert.Equal(string.Empty, arguments[3]);
        }
    }
}
