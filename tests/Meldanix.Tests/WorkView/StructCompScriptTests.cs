/*
 * Converts a legacy client script into a component script event by constructing the non-public
 * converter with a script of the given scope and event name.
 */
using System;
using System.Reflection;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The event a legacy client script is given when a view is converted to components.
    /// </summary>
    public class StructCompScriptTests
    {
        private static readonly Type ScriptType = typeof(IDataObjectHelper).Assembly.GetType("Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3.StructCompScript");

        private static object Convert(ScriptScope scope, string eventName) => Activator.CreateInstance(ScriptType, "ds", Fakes.Of<IClientScript>((name, args) =>
            name == "get_ScopeType" ? scope : name == "get_EventName" ? eventName : name == "get_ScriptText" ? (object)"alert(1);" : null));

        [Fact]
        public void AViewScriptKeepsItsEnterEventAndAClickScriptIsRefused()
        {
            Assert.Equal(ComponentScriptEventType.Enter, ScriptType.GetProperty("EventType").GetValue(Convert(ScriptScope.View, "OnEnter")));
            // A constructor that throws when called through Activator.CreateInstance has its
            // exception wrapped in TargetInvocationException, so the inner exception is the one
            // checked.
            Assert.IsType<NotImplementedException>(Assert.Throws<TargetInvocationException>(() => Convert(ScriptScope.View, "OnClick")).InnerException);
        }
    }
}
