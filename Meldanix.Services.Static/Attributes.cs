using System;

/***********************
 * Services Attributes
 **********************/

namespace Meldanix.Services.Static
{
    /// <summary>
    /// This class describes an output parameter of a static service. To be used as an attribute
    /// above static service function definitions
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ServiceOutputParameterAttribute : StaticServiceParameterAttribute
    {
        /// <summary>
        /// Exists so a call with (name, bool) picks this overload instead of treating the bool as a
        /// default value.
        /// </summary>
        public ServiceOutputParameterAttribute(string parameterName, bool isRequired) :
            this(parameterName, "", isRequired)
        { }

        /// <summary>
        /// Output parameters are required by default, with an empty default value.
        /// </summary>
        public ServiceOutputParameterAttribute(string parameterName, string defaultValue = "", bool isRequired = true) : 
            base(parameterName, isRequired, ServiceParameterDirection.Out, defaultValue) { }
    }

    /// <summary>
    /// This class describes an input parameter of a static service. To be used as an attribute
    /// above static service function definitions
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ServiceInputParameterAttribute : StaticServiceParameterAttribute
    {
        /// <summary>
        /// An empty default means none: verification adds a default only when it is non-empty.
        /// </summary>
        public ServiceInputParameterAttribute(string parameterName, string defaultValue = "", bool isRequired = true) :
            base(parameterName, isRequired, ServiceParameterDirection.In, defaultValue) { }
    }

    /// <summary>
    /// This class describes a mapping between a service object and it's client side class definition.  To be used when generating wrappers
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ServiceClassAttribute : Attribute
    {
        private readonly string _className;
        private readonly string _providerName;
        public ServiceClassAttribute(string providerName, string className)
        {
            _providerName = providerName;
            _className = className;

        }

        public string ClassName
        {
            get { return _className; }
        }
        public string ProviderName
        {
            get { return _providerName; }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class StaticServiceMethodAttribute : Attribute
    {
        /// <summary>
        /// Empty when the parameterless constructor is used.
        /// </summary>
        private readonly string _methodName = string.Empty;

        public StaticServiceMethodAttribute()
        {
        }

        public StaticServiceMethodAttribute(String name)
        {
            _methodName = name;
        }

        public string MethodName
        {
            get { return _methodName; }
        }
    }

    public abstract class StaticServiceParameterAttribute : Attribute
    {
        private readonly string _name;
        private readonly string _default;
        private readonly bool _required;
        private readonly ServiceParameterDirection _direction;

        public StaticServiceParameterAttribute(string parameterName, bool isRequired,
            ServiceParameterDirection direction) : this(parameterName, isRequired, direction, string.Empty) { }

        public StaticServiceParameterAttribute(string parameterName, bool isRequired,
            ServiceParameterDirection direction, string defaultValue)
        {
            _name = parameterName;
            _default = defaultValue;
            _required = isRequired;
            _direction = direction;
        }

        public string ParameterName
        {
            get { return _name; }
        }
        public string DefaultValue
        {
            get { return _default; }
        }
        public bool IsRequired
        {
            get { return _required; }
        }
        public ServiceParameterDirection Direction
        {
            get { return _direction; }
        }
    }

}
