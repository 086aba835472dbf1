using System;
using System.Reflection;

namespace Meldanix.Common.Core.FullText {
    public class HandlerType {
        public PropertyInfo GetProperty(string arg1, object arg2) { throw new NotImplementedException(); }
        public string Name { get; set; }
        public MethodInfo GetMethod(string arg1, object arg2) { throw new NotImplementedException(); }
        public static object DTSearch { get; set; }
    }
}
