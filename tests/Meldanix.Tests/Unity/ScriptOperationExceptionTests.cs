/*
 * Builds an UnknownOperationIDException for LongID 42, round-trips it through BinaryFormatter in
 * memory, and reads OperationID from the copy. The check passes only if the exception's
 * serialization keeps the id and OperationID returns it as the long 42.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// The Unity Script engine's exception for an unknown operation, as it crosses an app domain
    /// or remoting boundary.
    /// </summary>
    public class ScriptOperationExceptionTests
    {
        [Fact]
        public void AnUnknownOperationKeepsItsIdThroughSerialization()
        {
            Assembly core = typeof(Meldanix.Core.Session).Assembly;
            Type longId = core.GetType("Meldanix.Unity.Scripts.Utilities.LongID", true);
            // LongID is built through its explicit conversion from long, selected as the
            // op_Explicit overload that takes a long.
            object id = longId.GetMethod("op_Explicit", new[] { typeof(long) }).Invoke(null, new object[] { 42L });
            var exception = (Exception)Activator.CreateInstance(core.GetType("Meldanix.Unity.Scripts.Engine.UnknownOperationIDException", true), id);

            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, exception);
                // Rewound so that Deserialize reads from the start of what was written.
                stream.Position = 0;
                object copy = formatter.Deserialize(stream);

                Assert.Equal(42L, copy.GetType().GetProperty("OperationID").GetValue(copy));
            }
        }
    }
}
