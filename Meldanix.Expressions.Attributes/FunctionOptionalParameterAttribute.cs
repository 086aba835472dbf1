using System;

namespace Meldanix.Expressions.Attributes
{
    /// <summary>
    /// Names an optional parameter of a language function; optional parameters follow the required ones.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class FunctionOptionalParameterAttribute : Attribute
    {
        public FunctionOptionalParameterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
