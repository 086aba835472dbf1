using System;
using FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// Equality of the configuration repository's (120) items, which lists and lookups of items
    /// rely on.
    /// </summary>
    public class RepositoryItemEqualityTests
    {
        /// <summary>
        /// The repository's factory builds items through this constructor.
        /// </summary>
        private static Evaluator NewEvaluator(long evaluatorNum)
        {
            var itemData = new RepositoryItemData();
            itemData.AddDataObject(new statusevaluator { evaluatornum = evaluatorNum });
            return (Evaluator)Activator.CreateInstance(typeof(Evaluator), null, RepositoryItemType.StatusEvaluator, itemData);
        }

        [Fact]
        public void TwoItemsOfTheSameTypeWithDifferentDatabaseIDsAreNotEqual()
        {
            Evaluator first = NewEvaluator(41);
            Evaluator second = NewEvaluator(42);

            Assert.False(first.Equals(second));
            Assert.True(first.Equals(NewEvaluator(41)));
        }
    }
}
