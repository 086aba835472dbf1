/*
 * Describes a fixed, hideable test category with a constant ID, name and description, reached
 * through one shared static instance.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Test
{
    public class TestTaskTypeCategory : ITaskTypeCategory
    {
        public TestTaskTypeCategory()
        {
        }

        /// <summary>
        /// Created when the type is first used. The public constructor still allows more instances,
        /// and each one gets the same ID from the field initializer.
        /// </summary>
        private static TestTaskTypeCategory _instance = new TestTaskTypeCategory();

        public static TestTaskTypeCategory Instance
        {
            get { return _instance; }
        }

        private Guid _id = new Guid("630BCD03-ABC3-4BA4-9074-23D16EC561A1");

        public Guid ID { get { return _id; } }

        public string Name { get { return "Test (QA/Development)"; } }

        public string Description { get { return "Test action and rules for QA and development."; } }

        public bool CanBeHidden { get { return true; } }
    }
}
