/*
 * Three independent tests reach internal Unity API types by reflection, with no server. The cache
 * test stores one disposable value twice under the same key and expects it to stay stored and
 * undisposed. The form data test builds post bytes for a checkbox with a bracketed name. The
 * template test deserializes an element that has only a name and expects a definition without a
 * child table.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Text;
using Meldanix.Types;
using Meldanix.Unity;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// Client-side jobs of the Unity API that need no server: its cache, its form data and its
    /// form template reading.
    /// </summary>
    public class UnityApiTests
    {
        private static readonly Assembly Core = typeof(Cache).Assembly;

        /// <summary>
        /// Records whether Dispose ran, so the cache test can see whether storing the value again
        /// disposed it.
        /// </summary>
        private sealed class Disposable : IDisposable
        {
            public bool Disposed;

            public void Dispose() => Disposed = true;
        }

        [Fact]
        public void AValueStoredAgainUnderItsOwnKeyStaysUsable()
        {
            // Cache's constructor is not public; true lets Activator use it.
            var cache = (Cache)Activator.CreateInstance(typeof(Cache), true);
            var value = new Disposable();
            cache["key"] = value;

            // Storing the same object again under its own key is the case under test.
            cache["key"] = value;

            Assert.Same(value, cache["key"]);
            Assert.False(value.Disposed);
        }

        [Fact]
        public void ACheckedBoxWhoseNameHasBracketsIsPostedOnlyWithItsValue()
        {
            var fields = new NameValueCollection { { "options[]", "on" } };
            MethodInfo create = Core.GetType("Meldanix.Unity.PostDataUtility", true).GetMethod("CreatePostDataBytes", BindingFlags.Static | BindingFlags.NonPublic);

            // The arguments are the posted fields, the form HTML with one checkbox named
            // options[], and UTF-8.
            var bytes = (byte[])create.Invoke(null, new object[] { fields, "<input type=\"checkbox\" name=\"options[]\">", Encoding.UTF8 });

            // The brackets become lower-case %5b and %5d, and nothing besides options[]=on is
            // posted.
            Assert.Equal("options%5b%5d=on", Encoding.UTF8.GetString(bytes));
        }

        [Fact]
        public void ANestedTableWithoutAChildTableIsReadAsALeafTable()
        {
            // The deserializer is constructed with a single null argument.
            object deserializer = Activator.CreateInstance(
                Core.GetType("Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers.NestedTableDefinitionDeserializer", true),
                new object[] { null });
            var element = new Element();
            element.SetProperty("Name", "Line Items");

            object definition = deserializer.GetType().GetMethod("Deserialize").Invoke(deserializer, new object[] { element });

            Assert.NotNull(definition);
            Assert.Null(definition.GetType().GetProperty("ChildTableDefinition").GetValue(definition));
        }
    }
}
