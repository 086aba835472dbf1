using System.Collections.Generic;
using Meldanix.Workflow.Tasks;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// What a task configuration writes to its stored action row (TaskConfigurationBase.Write, as
    /// the task configuration provider saves it): the named values and the task type.
    /// </summary>
    public class TaskConfigurationStorageTests
    {
        [Fact]
        public void AKeywordIncrementOnRelatedDocumentsIsStoredAsTheRelatedDocumentAction()
        {
            var increment = new Meldanix.Workflow.Tasks.Actions.IncrementDecrementKeyword.TaskConfiguration
            {
                Increment = true,
                RelatedConfiguration = Fakes.Of<IRelatedTaskConfiguration>(),
            };
            Assert.Equal(ActionType.Key_IncrementKeywordOnRelatedDocument, Written(increment)["TaskType"]);
        }

        [Fact]
        public void ANotesTextReadBackFromStorageIsStoredAgainUnchanged()
        {
            var note = new Meldanix.Workflow.Tasks.Actions.CreateNote.TaskConfiguration { NoteContent = "a\r\nb" };
            Assert.Equal("a\r\nb", Written(note)["NoteText"]);
        }

        private static Dictionary<string, object> Written(TaskConfigurationBase configuration)
        {
            var written = new Dictionary<string, object>();
            configuration.Write(null, Fakes.Of<ITaskTypeConfigurationInternalWriter>((name, args) =>
            {
                if (name == "Set")
                {
                    written[(string)args[0]] = args[1];
                }
                else if (name == "SetTaskType")
                {
                    written["TaskType"] = args[0];
                }
                return null;
            }));
            return written;
        }
    }
}
