using System;
using System.Reflection;
using Meldanix.Core;
using Meldanix.Core.Registration;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// How the program starts the Canvas rendition cache and plan review document listeners:
    /// DocumentEventListenerRegistrar names them by "class, assembly" strings (ProductType.Canvas,
    /// ProductType.PlanReviewBusinessRulesEngine) that RegistrationManager's assembly scan resolves
    /// in the one built assembly; the registrar hands each listener's handler to the event manager.
    /// </summary>
    public class CanvasDocumentListenersTests
    {
        [Theory]
        [InlineData("Meldanix.Canvas.Foundation.Services.RenditionCacheDocumentListener, Meldanix.Canvas.Foundation.Services")]
        [InlineData("Meldanix.Applications.PlanReview.Services.PlanReviewDocumentListener, Meldanix.Applications.PlanReview.Services")]
        public void TheListenerIsFoundByTheRegistrarsScanAndHandsItsHandler(string listener)
        {
            Assembly core = typeof(RegistrationManager).Assembly;
            object registrar = Activator.CreateInstance(core.GetType("Meldanix.Core.Registration.DocumentEventListenerRegistrar", true), true);
            Activator.CreateInstance(core.GetType("Meldanix.Core.Registration.AssemblyRegistration", true),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new[] { (ITypeIdentifier)registrar } }, null);
            MethodInfo getType = core.GetType("Meldanix.Core.Registration.Registrar")
                .GetMethod("GetType", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);

            var type = (Type)getType.Invoke(registrar, new object[] { listener });

            Assert.True(type != null, listener + " is not found by the scan");
            Assert.NotNull(((IDocumentListener)Activator.CreateInstance(type, true)).GetDocumentEventHandler());
        }
    }
}
