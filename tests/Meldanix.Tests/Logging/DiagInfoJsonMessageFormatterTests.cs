/*
 * Reaches internal types of the Unity logging messages by reflection, through the assembly that
 * holds DateRangeQueryFieldValue. It creates the formatter and UnityMessage instances with their
 * non-public constructors and calls the formatter's Apply overload chosen by parameter type. Both
 * the two-message array and the single message are parsed with JavaScriptSerializer, and each is
 * expected to be a JSON array of dictionaries with Message and Profile keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Xunit;

namespace Meldanix.Tests.Logging
{
    /// <summary>
    /// The Unity API diagnostics formatter writes JSON that a strict parser reads, one entry per
    /// message.
    /// </summary>
    public class DiagInfoJsonMessageFormatterTests
    {
        /// <summary>
        /// GetType with true throws when the type name is not found, so a missing type fails when
        /// the class loads rather than later as null.
        /// </summary>
        private static readonly Type MessageType = typeof(Meldanix.Core.Healthcare.QueryFields.DateRangeQueryFieldValue).Assembly
            .GetType("Meldanix.Unity.Logging.Messages.IMessage", true);

        private static readonly object Formatter = Activator.CreateInstance(typeof(Meldanix.Core.Healthcare.QueryFields.DateRangeQueryFieldValue).Assembly
            .GetType("Meldanix.Unity.Logging.Messages.DiagInfoJsonMessageFormatter", true), true);

        private static object Message(string text)
        {
            object message = Activator.CreateInstance(MessageType.Assembly.GetType("Meldanix.Unity.Logging.Messages.UnityMessage", true), true);
            message.GetType().GetProperty("MessageText").SetValue(message, text);
            return message;
        }

        /// <summary>
        /// GetMethod picks Apply by exact parameter type, which is why callers pass
        /// IEnumerable&lt;IMessage&gt; or IMessage instead of the argument's runtime type.
        /// </summary>
        private static string Apply(object argument, Type parameterType) =>
            (string)Formatter.GetType().GetMethod("Apply", new[] { parameterType }).Invoke(Formatter, new[] { argument });

        [Fact]
        public void OneOrManyMessagesFormatAsAJsonArrayOfTheirEntries()
        {
            // Array.CreateInstance makes a typed IMessage[] so that the array matches the
            // IEnumerable<IMessage> parameter when invoked.
            Array messages = Array.CreateInstance(MessageType, 2);
            messages.SetValue(Message("first"), 0);
            messages.SetValue(Message("second"), 1);

            var many = (object[])new JavaScriptSerializer().DeserializeObject(
                Apply(messages, typeof(IEnumerable<>).MakeGenericType(MessageType)));
            // A single message also formats as a one-element array, so it is read at index 0.
            var one = (object[])new JavaScriptSerializer().DeserializeObject(Apply(Message("only"), MessageType));

            Assert.Equal(new[] { "first", "second" }, Array.ConvertAll(many, m => (string)((IDictionary)m)["Message"]));
            Assert.Equal("only", (string)((IDictionary)one[0])["Message"]);
            Assert.Equal("Unity API", (string)((IDictionary)one[0])["Profile"]);
        }
    }
}
