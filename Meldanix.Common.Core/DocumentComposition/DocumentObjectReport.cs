/*
 * Declares one static ObjectInformationBuilder that takes an object and returns an object.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class DocumentObjectReport {
        public static object ObjectInformationBuilder(object arg1) { throw new NotImplementedException(); }
    }
}
