/*
 * Checks the services that task list prompts and suspended tasks draw from the service provider.
 * The prompt tests render message, question and approver-selection forms through
 * IHTMLBuilderService. Click then simulates the client's post, so each button can be checked
 * against the FormResult the rules read. The bag tests round-trip property bag XML and change sets
 * through their serializers and compare values, types and order on the way back. They also check
 * that null input deserializes to an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Meldanix.Common.Core;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// The services a task list run and its prompts, scripts and breakpoints take from the
    /// service provider: the HTML prompt forms (and what the client posts back from them), the
    /// property bag XML a suspended task carries, and the change sets it brings back.
    /// </summary>
    public class WorkflowPromptAndPropertyBagTests
    {
        [Theory]
        [InlineData(typeof(IHTMLBuilderService))] // TaskListExecutor's constructor
        [InlineData(typeof(IXmlPropertyBagTransform))]
        [InlineData(typeof(IPropertyBagChangesSerialization))]
        [InlineData(typeof(IBlobService))]
        [InlineData(typeof(IUnityClientLayoutDataAccess))]
        [InlineData(typeof(IUnityClientLayoutProvider))]
        public void TheServiceProviderGivesTheTaskRunsService(Type service)
        {
            // GetService returns null for an unregistered type, so NotNull catches a missing
            // registration.
            Assert.NotNull(ServiceProvider.Provider.GetService(service));
        }

        [Theory]
        [InlineData(typeof(Meldanix.Workflow.Tasks.Actions.DisplayMessageBox.TaskConfiguration))]
        [InlineData(typeof(Meldanix.Workflow.Tasks.Rules.PromptUserWithQuestionBox.TaskConfiguration))]
        [InlineData(typeof(Meldanix.Workflow.Tasks.Actions.CreateNote.TaskConfiguration))]
        [InlineData(typeof(Meldanix.Workflow.Tasks.Actions.AssignToUser.TaskConfiguration))]
        [InlineData(typeof(Meldanix.Workflow.Tasks.WAM.Actions.AddApprover.TaskConfiguration))]
        [InlineData(typeof(Meldanix.Workflow.Tasks.Actions.RunScript.TaskConfiguration))]
        [InlineData(typeof(Meldanix.Workflow.Tasks.Rules.RunScript.TaskConfiguration))]
        public void ThePromptingTasksExecutionIsCreated(Type configurationType)
        {
            Type execution = typeof(ITaskTypeExecution<>).MakeGenericType(configurationType);
            // Each configuration type is closed into ITaskTypeExecution<>, and that closed
            // interface must be registered.
            Assert.NotNull(ServiceProvider.Provider.GetService(execution));
        }

        [Fact]
        public void AMessageBoxShowsTheMessageAndPostsBackOk()
        {
            var html = Builder.CreateMessageBoxForm(Fakes.Of<ISession>(), "Invoice <1> & \"2\"");
            // The message is HTML-encoded: the less-than, greater-than, ampersand and double quote
            // each become their entity.
            Assert.Contains("Invoice &lt;1&gt; &amp; &quot;2&quot;", html);
            Assert.Equal(PostData.FormResult.Positive, Click(html, "OBBTN_OK").GetFormResult());
        }

        [Fact]
        public void AQuestionBoxPostsYesNoAndCancelAsTheRuleReadsThem()
        {
            var html = Builder.CreateQuestionBoxForm(Fakes.Of<ISession>(), "Approve?", true, "Approve", "Reject", "Later");
            Assert.Contains("value=\"Approve\"", html);
            // Yes, No and Cancel map to Positive, Negative and Abort, the results the question
            // rule reads.
            Assert.Equal(PostData.FormResult.Positive, Click(html, "OBBTN_YES").GetFormResult());
            Assert.Equal(PostData.FormResult.Negative, Click(html, "OBBTN_NO").GetFormResult());
            Assert.Equal(PostData.FormResult.Abort, Click(html, "OBBTN_CANCEL").GetFormResult());

            var noCancel = Builder.CreateQuestionBoxForm(Fakes.Of<ISession>(), "Approve?", false, "Approve", "Reject", "Later");
            // Without the cancel flag no OBBTN_CANCEL field appears at all, so the client cannot
            // post Abort.
            Assert.DoesNotContain("OBBTN_CANCEL", noCancel);
        }

        [Fact]
        public void TheApproverSelectionPostsTheChosenUserAndCancelAborts()
        {
            // Each choice pairs a shown label with a posted value, so the select must list u_17
            // and then r_5.
            var choices = new[] { Tuple.Create("Ann", "u_17"), Tuple.Create("Reviewers", "r_5") };
            var html = Builder.CreateApproverSelectionForm(Fakes.Of<ISession>(), "Pick", "Approver", choices);
            // The outer pattern takes the body of the select named User, and the inner one takes
            // every value attribute inside it, keeping their order.
            Assert.Equal(new[] { "u_17", "r_5" }, Regex.Matches(html, "<select name=\"User\">(.*?)</select>").Cast<Match>()
                .SelectMany(m => Regex.Matches(m.Groups[1].Value, "value=\"([^\"]*)\"").Cast<Match>()).Select(m => m.Groups[1].Value));
            Assert.DoesNotContain("ReplacedUser", html);
            // AddApprover and ReplaceApprovalUser take a negative post as the cancel.
            Assert.Equal(PostData.FormResult.Negative, Click(html, "OBBTN_NO").GetFormResult());
        }

        [Fact]
        public void TheBagsXmlComesBackWithItsValuesAndTypes()
        {
            var values = (IPropertyBagValueProvider)ServiceProvider.Provider.GetService(typeof(IPropertyBagValueProvider));
            var transform = (IXmlPropertyBagTransform)ServiceProvider.Provider.GetService(typeof(IXmlPropertyBagTransform));
            // The date carries milliseconds, which the XML must keep for ValueEquals to hold
            // below.
            var date = new DateTime(2026, 3, 4, 5, 6, 7, 891, DateTimeKind.Utc);
            // The name holds markup and quotes that the XML must escape. The entries cover a
            // string, a long, a double, a DateTime, a long array and null.
            var bag = new Dictionary<string, IPropertyBagValue>
            {
                ["Name"] = values.Create("A <b> & \"c\""),
                ["Count"] = values.Create(42L),
                ["Rate"] = values.Create(0.1),
                ["When"] = values.Create(date),
                ["Ids"] = values.Create(new[] { 3L, 5L }),
                ["Empty"] = values.Create((object)null),
            };

            var xml = transform.Transform(bag);
            Assert.Equal(xml, transform.Transform<string>(bag));
            var back = transform.TransformBack(xml);

            Assert.Equal(bag.Keys.OrderBy(k => k), back.Keys.OrderBy(k => k));
            // Keys read back are case-insensitive, so Count is found as count.
            Assert.True(back.ContainsKey("count"));
            // Empty is left out of the loop because its value is null; it is checked on its own
            // afterwards.
            foreach (var pair in bag.Where(p => p.Key != "Empty"))
            {
                Assert.Equal(pair.Value.TypeCode, back[pair.Key].TypeCode);
                Assert.Equal(pair.Value.IsArray, back[pair.Key].IsArray);
                Assert.True(pair.Value.ValueEquals(back[pair.Key]), pair.Key);
            }
            Assert.Null(back["Empty"].Value);
            // A null XML string gives an empty bag rather than an exception.
            Assert.Empty(transform.TransformBack(null));
        }

        [Fact]
        public void AChangeSetComesBackAsTheSameChanges()
        {
            var values = (IPropertyBagValueProvider)ServiceProvider.Provider.GetService(typeof(IPropertyBagValueProvider));
            var provider = (IPropertyBagChangesProvider)ServiceProvider.Provider.GetService(typeof(IPropertyBagChangesProvider));
            var serialization = (IPropertyBagChangesSerialization)ServiceProvider.Provider.GetService(typeof(IPropertyBagChangesSerialization));
            var changes = provider.Create(new IPropertyBagChange[]
            {
                provider.CreateAddChange("Added", values.Create("x")),
                provider.CreateUpdateChange("Updated", values.Create(1), values.Create(2)),
                provider.CreateRemoveChange("Removed", values.Create(new[] { "a", "b" })),
            });

            // The asserts that follow rely on Deserialize yielding the changes in the order they
            // were created.
            var back = serialization.Deserialize(serialization.Serialize(changes)).ToList();

            Assert.Equal(new[] { "Add", "Update", "Remove" }, back.Select(c => c.Type.ToString()));
            Assert.Equal(new[] { "Added", "Updated", "Removed" }, back.Select(c => c.PropertyName));
            Assert.Equal("x", ((IPropertyBagChangeAdd)back[0]).Value.Value);
            // The update values were created from int and are compared to int, so the stored type
            // must survive as int rather than widen to long.
            Assert.Equal(1, ((IPropertyBagChangeUpdate)back[1]).OldValue.Value);
            Assert.Equal(2, ((IPropertyBagChangeUpdate)back[1]).NewValue.Value);
            Assert.Equal(new[] { "a", "b" }, (string[])((IPropertyBagChangeRemove)back[2]).Value.Value);
            Assert.Empty(serialization.Deserialize(null));
        }

        private static IHTMLBuilderService Builder => (IHTMLBuilderService)ServiceProvider.Provider.GetService(typeof(IHTMLBuilderService));

        /// <summary>
        /// What the client posts when the button is pressed: every named field of the form with
        /// its value, and of the buttons only the one pressed.
        /// </summary>
        private static PostData Click(string html, string button)
        {
            // Fails early if the button is not a submit input of the form, so a missing button
            // cannot pass as an empty post.
            Assert.Matches("<input type=\"submit\" name=\"" + button + "\"", html);
            var post = new PostData();
            // Group 2 is the field name and group 4 the captured value; where the value group does
            // not match, Groups[4].Value is an empty string.
            foreach (Match input in Regex.Matches(html, "<(input|select|textarea)[^>]*name=\"([^\"]+)\"[^>]*?(value=\"([^\"]*)\")?"))
            {
                string name = input.Groups[2].Value;
                if (!name.StartsWith("OBBTN_", StringComparison.Ordinal) || name == button)
                {
                    post.Add(name, input.Groups[4].Value);
                }
            }
            return post;
        }
    }
}
