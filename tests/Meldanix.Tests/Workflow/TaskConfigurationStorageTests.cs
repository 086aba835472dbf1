/*
 * Checks what task configurations write when saved, by handing Write fake writers that record each
 * call. Written collects every Set call's name and value, plus the task type given to SetTaskType,
 * so a test can look up both by key. The keyword-record test uses a plain writer instead and keeps
 * the last argument of each Set.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow;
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
            // With Increment true and a related configuration set, the stored task type must be
            // the related-document increment.
            Assert.Equal(ActionType.Key_IncrementKeywordOnRelatedDocument, Written(increment)["TaskType"]);
        }

        [Fact]
        public void ANotesTextReadBackFromStorageIsStoredAgainUnchanged()
        {
            var note = new Meldanix.Workflow.Tasks.Actions.CreateNote.TaskConfiguration { NoteContent = "a\r\nb" };
            // The CR LF pair must come out of Write exactly as it went in, neither normalized nor
            // escaped.
            Assert.Equal("a\r\nb", Written(note)["NoteText"]);
        }

        [Fact]
        public void KeywordRecordSearchRowsAreWrittenAsArraysOfOneLength()
        {
            var stored = new Dictionary<string, object>();
            var writer = Fakes.Of<ITaskTypeConfigurationWriter>((name, args) =>
            {
                if (name == "Set")
                {
                    // The value is read as the last argument, so Set calls carrying more than a
                    // name and a value are recorded too.
                    stored[(string)args[0]] = args[args.Length - 1];
                }
                return null;
            });

            var configuration = new Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord.TaskConfiguration();
            // The second row leaves ValueSource and ConstantValue at their defaults, yet it must
            // still produce an entry in each written array.
            configuration.KeywordValueSettings = new[]
            {
                new KeywordValueSetting { KeyTypeID = 101, ValueSource = KeyValueSource.Constant, ConstantValue = "A" },
                new KeywordValueSetting { KeyTypeID = 102 },
            };
            configuration.Write(null, writer);

            // The reader rebuilds the rows by index and keeps none when the arrays differ in length.
            Assert.Equal(2, ((IEnumerable<long>)stored["SearchKeywordTypeID"]).Count());
            // The unset constant of row two is written as an empty string, which keeps both arrays
            // at two entries.
            Assert.Equal(new[] { "A", string.Empty }, (string[])stored["SearchValue"]);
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
