using System;

namespace Meldanix.Services
{
	/// <summary>
	/// The ServiceClassAttribute is what identifies a class as a service class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	public class ServiceClassAttribute : Attribute
	{
		/// <summary>
		/// Only one is allowed per class. Provider and ClassName are read back through the settable
		/// properties below.
		/// </summary>
		private string _className;
		private Type _provider;

		public ServiceClassAttribute(Type provider, string className)
		{
			_className = className;
			_provider = provider;
		}

		public string ClassName
		{
			get { return _className; }
			set { _className = value; }
		}

		public Type Provider
		{
			get { return _provider; }
			set { _provider = value; }
		}
	}

	/// <summary>
	/// Allows the developer to assign a string that will be used in place of the method name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ServiceMethodAttribute : Attribute
	{
		/// <summary>
		/// Starts empty, but the constructor overwrites it, so it may still end up null if null is
		/// passed.
		/// </summary>
		private string _methodName = string.Empty;

		public ServiceMethodAttribute(string name)
		{
			_methodName = name;
		}

		/// <summary>
		/// Gets the name of the method.
		/// </summary>
		/// <value>The name of the method.</value>
		public string MethodName
		{
			get { return _methodName; }
		}
	}

	/// <summary>
	/// Specifies the Owner of a Service class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
	public class ServiceOwnerAttribute : Attribute
	{
		private string _ownername;

		public ServiceOwnerAttribute(string ownerName)
		{
			_ownername = ownerName;
		}

		public string OwnerName
		{
			get { return _ownername; }
			set { _ownername = value; }
		}
	}

	/// <summary>
	/// One attribute per declared parameter on a method. Direction decides whether it belongs to
	/// the input or the output contract.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class ServiceParameterAttribute : Attribute
	{
		private string _name;
		private bool _required;
		private string _default;
		private ServiceParameterDirection _direction;

		/// <summary>
		/// The parameter is required unless Required, Optional or IsOptional is set by name to say
		/// otherwise; Direction may be set by name too.
		/// </summary>
		public ServiceParameterAttribute(string parameterName):this(parameterName, true, null, ServiceParameterDirection.In)
		{
		}

		/// <summary>
		/// The parameter is required unless IsOptional is set by name.
		/// </summary>
		public ServiceParameterAttribute(string parameterName, ServiceParameterDirection direction):this(parameterName, true, null, direction)
		{
		}

		/// <summary>
		/// Required unless isRequired is false; out_ or dir Out makes it an output parameter.
		/// </summary>
		public ServiceParameterAttribute(string parameterName, bool isRequired = true, bool out_ = false, ServiceParameterDirection dir = ServiceParameterDirection.In):this(parameterName, isRequired, null, out_ ? ServiceParameterDirection.Out : dir)
		{
		}

		/// <summary>
		/// The direction before the default value.
		/// </summary>
		public ServiceParameterAttribute(string parameterName, bool isRequired, ServiceParameterDirection direction, string defaultValue):this(parameterName, isRequired, defaultValue, direction)
		{
		}

		/// <summary>
		/// Direction is In unless it is set by name.
		/// </summary>
		public ServiceParameterAttribute(string parameterName, bool isRequired):this(parameterName, isRequired, null, ServiceParameterDirection.In)
		{
		}

		/// <summary>
		/// No default value is given here, so an absent optional parameter is not filled in.
		/// </summary>
		public ServiceParameterAttribute(string parameterName, bool isRequired, ServiceParameterDirection direction):this(parameterName, isRequired, null, direction)
		{
		}

		/// <summary>
		/// A null or empty defaultValue means nothing is added when the parameter is absent.
		/// </summary>
		public ServiceParameterAttribute(string parameterName, bool isRequired, string defaultValue, ServiceParameterDirection direction )
		{
			_name = parameterName;
			_default = defaultValue;
			_required = isRequired;
			_direction = direction;
		}

		public string ParameterName
		{
			get{return _name;}
			set{_name = value;}
		}

		public string DefaultValue
		{
			get{ return _default;}
			set{_default = value;}
		}

		public bool IsRequired
		{
			get{return _required;}
			set{_required = value;}
		}

		public bool Required
		{
			get{return _required;}
			set{_required = value;}
		}

		public bool IsOptional
		{
			get{return !_required;}
			set{_required = !value;}
		}

		public bool Optional
		{
			get{return !_required;}
			set{_required = !value;}
		}

		public bool out_
		{
			get{return _direction == ServiceParameterDirection.Out;}
			set{_direction = value ? ServiceParameterDirection.Out : ServiceParameterDirection.In;}
		}

		public ServiceParameterDirection Direction
		{
			get{return _direction;}
			set{_direction = value;}
		}
	}

	/// <summary>
	///  Maps a service parameter, specified by method name and parameter name, to a serializer.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class ServiceParameterSerializerAttribute : Attribute
	{
		/// <summary>
		/// Stays null when the two-argument constructor is used.
		/// </summary>
		public readonly Type ServiceClassType;
		public readonly string ServiceMethodName;
		public readonly string ServiceParameterName;

		public ServiceParameterSerializerAttribute(string serviceMethodName, string serviceParameterName)
		{
			ServiceMethodName = serviceMethodName;
			ServiceParameterName = serviceParameterName;
		}

		public ServiceParameterSerializerAttribute(Type serviceClassType, string serviceMethodName, string serviceParameterName)
		{
			ServiceClassType = serviceClassType;
			ServiceMethodName = serviceMethodName;
			ServiceParameterName = serviceParameterName;
		}
	}

	/// <summary>
	/// Indicates that this service method should be tracked.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	public sealed class TrackServiceAttribute : Attribute
	{
		private bool _track;

		/// <summary>
		/// Applying the attribute without arguments turns tracking on.
		/// </summary>
		public TrackServiceAttribute():this(true)
		{}

		public TrackServiceAttribute(bool track)
		{
			_track = track;
		}

		public bool Track
		{
			get { return _track; }
		}
	}
}
