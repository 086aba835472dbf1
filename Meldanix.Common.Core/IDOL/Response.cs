/*
 * A response with a method for adding named parameters of any type.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    public class Response {
        public void AddParameter(string arg1, object arg2) { throw new NotImplementedException(); }
    }
}
