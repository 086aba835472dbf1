/*
 * NUnit tests for FileUtils.GetSubdirectories. They check that a backslash-separated path gives
 * every cumulative prefix in order, from the drive alone up to the full path.
 */
namespace Meldanix.WorkView.Core.Tests.Utilities
{
    using NUnit.Framework;

    [TestFixture]
    public class Utilities_Test
    {
        #region NextSubdirectory

        [Test]
        public void FileUtils_NextSubdirectory_Test_01()
        {
            // Eight segments give eight prefixes. Repeated segment names are kept as separate
            // entries, and the odd trailing characters of the last segment come through unchanged.
            string[] actual = FileUtils.GetSubdirectories(@"C:\and\is\again\and\again\and\againÿÿ");

            Assert.AreEqual(8, actual.Length);
            Assert.That(actual[0], Is.EqualTo("C:"));
            Assert.That(actual[1], Is.EqualTo(@"C:\and"));
            Assert.That(actual[2], Is.EqualTo(@"C:\and\is"));
            Assert.That(actual[3], Is.EqualTo(@"C:\and\is\again"));
            Assert.That(actual[4], Is.EqualTo(@"C:\and\is\again\and"));
            Assert.That(actual[5], Is.EqualTo(@"C:\and\is\again\and\again"));
            Assert.That(actual[6], Is.EqualTo(@"C:\and\is\again\and\again\and"));
            Assert.That(actual[7], Is.EqualTo(@"C:\and\is\again\and\again\and\againÿÿ"));
        }

        [Test]
        public void WorkView_NextSubdirectory_Test_02()
        {
            // Three segments give three prefixes, and the first prefix has no trailing backslash.
            string[] results = FileUtils.GetSubdirectories(@"I:\net\and");

            Assert.AreEqual(3, results.Length);
            Assert.AreEqual("I:", results[0]);
            Assert.AreEqual(@"I:\net", results[1]);
            Assert.AreEqual(@"I:\net\and", results[2]);
        }

        [Test]
        public void WorkView_NextSubdirectory_Test_03()
        {
            // Spaces around a segment stay in the result, so splitting does no trimming.
            string[] results = FileUtils.GetSubdirectories(@"I:\net\ and ");

            Assert.AreEqual(3, results.Length);
            Assert.AreEqual("I:", results[0]);
            Assert.AreEqual(@"I:\net", results[1]);
            Assert.AreEqual(@"I:\net\ and ", results[2]);
        }

        #endregion
    }
}
