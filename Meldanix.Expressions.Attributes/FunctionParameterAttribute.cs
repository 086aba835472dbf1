using System;

namespace Meldanix.Expressions.Attributes
{
    /// <summary>
    /// Names a required parameter of a language function, in order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class FunctionParameterAttribute : Attribute
    {
        public FunctionParameterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
