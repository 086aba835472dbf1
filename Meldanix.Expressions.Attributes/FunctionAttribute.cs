using System;

namespace Meldanix.Expressions.Attributes
{
    /// <summary>
    /// Marks a public method as a language function; <see cref="Meldanix.Expressions.IExpressionUtils.AddFunctions"/> adds it under the method's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class FunctionAttribute : Attribute
    {
        public FunctionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
