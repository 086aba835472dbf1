/*
 * Builds one process-wide registry of service providers, service classes and service methods,
 * keyed case-insensitively by backslash-separated paths such as "Provider\Class\Method". The
 * static constructor first tries each cached XML ".soa" file in the temp directory. A file is
 * accepted only if it was written for the same base directory and every DLL that getDlls finds
 * still has its recorded last-write time. Otherwise the DLLs are scanned by reflection: providers
 * are registered before classes and static classes, because both look their provider up, and a new
 * cache file is then written. After start-up the public lookups are plain dictionary reads.
 * Instance-style and static-style methods live in separate maps, and each reflection path refuses
 * a key already taken in the other map.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using System.Xml;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Common;
using System.Linq;
using Meldanix.Services.Static;

namespace Meldanix.Services
{
	public static partial class ServiceItemCache
	{
		#region attributes
		/// <summary>
		/// Instance-style methods found on ServiceClassSkeleton subclasses, keyed
		/// "Provider\Class\Method". Not readonly because loadFromFile's failure handler swaps in a
		/// fresh empty dictionary.
		/// </summary>
		private static Dictionary<string, ServiceMethodInstance> _fullNameToServiceMethodInstance = new Dictionary<string, ServiceMethodInstance>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// Static-style methods from static classes that carry the Static ServiceClassAttribute,
		/// kept apart from the instance-method map. During reflection loading a key may be
		/// registered in only one of the two maps.
		/// </summary>
		private static readonly Dictionary<string, Meldanix.Services.Static.ServiceMethodInstance> _fullNameToStaticServiceMethodInstance = new Dictionary<string, Meldanix.Services.Static.ServiceMethodInstance>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// One ServiceClassSkeleton instance per class, keyed "Provider\ClassName". This is the
		/// same shape GetClassPath builds from a "Class\Method" string.
		/// </summary>
		private static Dictionary<string, ServiceClassSkeleton> _keyToServiceClassBases = new Dictionary<string, ServiceClassSkeleton>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// Provider instances keyed by their Name property. Because the comparer ignores case,
		/// "Foo" and "foo" are the same provider.
		/// </summary>
		private static Dictionary<string, ServiceProviderSkeleton> _nameToServiceProviderBases = new Dictionary<string, ServiceProviderSkeleton>(StringComparer.InvariantCultureIgnoreCase);
            #endregion

		#region constructors
		/// <summary>
		/// Runs once, before the first use of any member. Because of the rethrow below, a failed
		/// load makes the type initializer fail, so every later access to ServiceItemCache throws
		/// TypeInitializationException.
		/// </summary>
		static ServiceItemCache()
		{
			try
			{
				loadServiceProviders();
			}
			catch (Exception exception)
			{
				// Logged here so the cause is recorded even though callers only see the wrapped
				// initializer exception.
				DiagnosticsLogger.WriteError(exception);
                    throw;  // This is a problem, we don't want to let this go silently.
				}
			}
		#endregion

		#region methods
		/// <summary>
		/// Goes through GetServiceProvider, so a null name throws ArgumentNullException from the
		/// dictionary lookup instead of returning false.
		/// </summary>
		public static bool IsServiceProviderDefined(string serviceProviderName)
		{
			return GetServiceProvider(serviceProviderName) != null;
		}

		public static bool IsServiceMethodDefined(string serviceProviderName, string serviceMethodName)
		{
			// For example, ("Accounts", "Users\List") gives "Accounts\Users\List". Both maps are
			// checked, so a method of either style counts as defined.
			string fullPath = GetFullPath(serviceProviderName, serviceMethodName);
			if (!_fullNameToServiceMethodInstance.ContainsKey(fullPath) && !_fullNameToStaticServiceMethodInstance.ContainsKey(fullPath))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Never throws for a missing entry. It logs an error with the caller's IP address and
		/// returns null, both when the provider is unknown and when the provider has no such class.
		/// </summary>
		internal static ServiceClassSkeleton GetServiceClass(string serviceProviderName, string name)
		{
			ServiceClassSkeleton svcClass = null;
			if (GetServiceProvider(serviceProviderName) == null)
			{
				string callerIpAddress = DiagnosticsLogger.GetCallerIPAddress();
				DiagnosticsLogger.WriteErrorMessageQualified( $"Service provider [{serviceProviderName}] not found. Requester: {callerIpAddress}", "Meldanix.Services", "Handler", "cacheWorker" );
			}
			else
			{
				// The name is a "Class\Method" string, and GetClassPath drops everything after its
				// last backslash. For example, ("Accounts", "Users\List") looks up
				// "Accounts\Users". A name with no backslash gives "Accounts\", which matches only
				// a class registered with an empty ClassName.
				string key = GetClassPath(serviceProviderName, name);
				if (!_keyToServiceClassBases.TryGetValue(key, out svcClass))
				{
					string callerIpAddress = DiagnosticsLogger.GetCallerIPAddress();
					DiagnosticsLogger.WriteErrorMessageQualified( $"Service provider [{serviceProviderName}] does not contain worker [{name}]. Requester: {callerIpAddress}", "Meldanix.Services", "Handler", "cacheWorker" );
				}
			}
			return svcClass;
		}

		public static ServiceProviderSkeleton GetServiceProvider(string serviceProviderName)
		{
			ServiceProviderSkeleton serviceProvider = null;
			// TryGetValue leaves serviceProvider null when the name is absent, so the method
			// returns null rather than throwing.
			_nameToServiceProviderBases.TryGetValue(serviceProviderName, out serviceProvider);
			return serviceProvider;
		}
		
		/// <summary>
		/// The fullName must be a key in the form GetFullPath produces. Returns null when absent,
		/// including when the method is registered only in the static map.
		/// </summary>
		internal static ServiceMethodInstance GetServiceMethodInstance(string fullName)
		{
			ServiceMethodInstance result = null;
			_fullNameToServiceMethodInstance.TryGetValue(fullName, out result);
			return result;
		}

		/// <summary>
		/// The static-map counterpart of GetServiceMethodInstance. Returns null when the key is
		/// absent or belongs to an instance-style method.
		/// </summary>
		internal static Meldanix.Services.Static.ServiceMethodInstance GetStaticServiceMethodInstance(string fullName)
		{
			Meldanix.Services.Static.ServiceMethodInstance result = null;
			_fullNameToStaticServiceMethodInstance.TryGetValue(fullName, out result);
			return result;
		}

		private static void loadServiceProviders()
		{
			// Reflection runs only when no cache file loaded completely. A failed file attempt
			// resets the provider, class and instance-method maps before falling through.
			if(!tryLoadServiceProvidersFromFile())
			{
                loadServiceProvidersViaReflection();
			}
		}

            /// <summary>
            /// The order of the loops matters. processServiceClass resolves attribute.Provider
            /// through typeToProvider, and processStaticServiceClass resolves its provider by name
            /// through _nameToServiceProviderBases. Both are filled only by processServiceProvider,
            /// so every provider must be registered before any class is processed.
            /// </summary>
            private static void loadServiceProvidersViaReflection() {
                // Maps each concrete provider Type to its single instance. It is used only during
                // this scan, to bind service classes whose attribute names the provider by Type.
                var typeToProvider = new Dictionary<Type, ServiceProviderSkeleton>();
                
                var dllFiles = getDlls();
                var assemblies = new List<Assembly>();
                foreach (var dll in dllFiles) {
                    try {
						        // Excluded DLLs are skipped silently. A DLL that fails to load is
						        // logged and skipped, so one bad file does not stop the scan.
						        if (ExcludedAssemblies.IsExcludedAssembly(dll))
							        continue;
                        // AssemblyName.GetAssemblyName reads the identity from the file, and
                        // Assembly.Load then loads by that identity, not directly by path.
                        var assembly = Assembly.Load(AssemblyName.GetAssemblyName(dll));
                        assemblies.Add(assembly);
                    } catch (Exception e) {
                        DiagnosticsLogger.WriteErrorMessage("Meldanix.Core.ServiceHandlers unable to load assembly with path: '" + dll + "'. Information: " + e.Message);
                    }
                }
                
                var serviceProviders = new List<Type>();
                var serviceClasses = new List<Type>();
                var staticServiceClasses = new List<Type>();
                var soaAssemblies = new List<Assembly>();
                
                foreach (var assembly in assemblies) {
                    // getSOATypes appends to the three shared lists. The assembly is remembered
                    // only if it contributed at least one type, and only those assemblies go into
                    // the cache file's SoaAssemblies list.
                    if (getSOATypes(assembly, serviceProviders, serviceClasses, staticServiceClasses)) {
                        soaAssemblies.Add(assembly);
                    }
                }
                
                foreach (var serviceProvider in serviceProviders) {
                    processServiceProvider(serviceProvider, typeToProvider);
                }
                
                foreach (var svcClass in serviceClasses) {
                    processServiceClass(svcClass, typeToProvider);
                }

                // Static classes are handled last. Their provider is looked up by name in
                // _nameToServiceProviderBases, which the provider loop above has already filled.
                staticServiceClasses.Action(t => processStaticServiceClass(t, typeToProvider));
                
                // Passes the full DLL list, including excluded and unloadable files, so the cache
                // fingerprint covers every DLL getDlls found. A later change to any of them
                // invalidates the file.
                saveToFile(dllFiles, soaAssemblies);
            }

            /// <summary>
            /// Sorts each class into at most one list, taking the first match in the order
            /// provider, instance class, static class. Abstract types are still collected here and
            /// filtered out later. If an exception escapes the loop, it is logged, types already
            /// added stay in the lists, and the return value reflects only what was seen before the
            /// failure.
            /// </summary>
            private static bool getSOATypes(Assembly asm, List<Type> serviceProviders, List<Type> serviceClasses, List<Type> staticServiceClasses) {
                bool soaTypesFound = false;
                try {
                    foreach (var type in getLoadableTypes(asm)) {
                        if (!type.IsClass)
							        continue;
						      if (type.IsSubclassOf(typeof(ServiceProviderSkeleton))) {
                            serviceProviders.Add(type);
                            soaTypesFound = true;
						      } else if (type.IsSubclassOf(typeof(ServiceClassSkeleton))) {
                            serviceClasses.Add(type);
                            soaTypesFound = true;
						      } else if (type.IsStaticClass() && type.GetCustomAttributes(typeof(Meldanix.Services.Static.ServiceClassAttribute), false).SingleOrDefault() != null) {
                            staticServiceClasses.Add(type);
                            soaTypesFound = true;
						      }
                    }
                } catch (Exception e) {
                    DiagnosticsLogger.WriteErrorMessage("Error while processing types in Assembly " + asm.GetName().Name);
                    DiagnosticsLogger.WriteError(e);
                }
                return soaTypesFound;
            }

            /// <summary>
            /// Under Mono a few types of Meldanix.Core name framework types that Mono does not ship
            /// (WIF, WPF, Workflow Foundation): GetTypes then throws, and those types, which hold
            /// no service, are passed over.
            /// </summary>
            private static IEnumerable<Type> getLoadableTypes(Assembly asm) {
                Type[] types;
                try {
                    types = asm.GetTypes();
                } catch (ReflectionTypeLoadException e) {
                    // The Types array of ReflectionTypeLoadException holds null entries for the
                    // types that failed to load. The filter below removes them, so the types that
                    // did load can still be scanned.
                    types = e.Types;
                }
                // Where is lazy, so this filter, and any TypeLoadException it swallows, runs
                // during the foreach in getSOATypes, inside that method's try block.
                return types.Where(type => {
                    try {
                        // IsClass can itself throw TypeLoadException for a type whose dependencies
                        // are unavailable. Such a type is treated as not a class and skipped.
                        return type != null && type.IsClass;
                    } catch (TypeLoadException) {
                        return false;
                    }
                });
            }

		/// <summary>
		/// Creates the provider through its parameterless constructor, copies its license,
		/// privilege and right attributes onto the instance, and registers it by Name and by Type.
		/// There is no try block here, so a duplicate throws InvalidOperationException out through
		/// loadServiceProvidersViaReflection to the static constructor, which rethrows it.
		/// </summary>
		private static void processServiceProvider(Type t, Dictionary<Type, ServiceProviderSkeleton> typeToProvider)
		{
			// Abstract providers cannot be instantiated, and they are skipped before
			// Activator.CreateInstance is reached.
			if (!t.IsSubclassOf(typeof(ServiceProviderSkeleton)) || t.IsAbstract)
			{
				return;
			}
			ServiceProviderSkeleton serviceProvider = Activator.CreateInstance(t) as ServiceProviderSkeleton;
			// The false argument means only attributes declared directly on this type count.
			// Attributes on a base provider class are not added.
			object[] customAttributes = t.GetCustomAttributes(typeof(RequiredLicenseAttribute), false);
			for (int i = 0; i < customAttributes.Length; i++)
			{
				RequiredLicenseAttribute attribute = (RequiredLicenseAttribute)customAttributes[i];
				RequiredLicense r = new RequiredLicense(attribute);
				serviceProvider.RequiredLicenses.Add(r);
			}
			customAttributes = t.GetCustomAttributes(typeof(RequiredClientPrivilegeAttribute), false);
			for (int i = 0; i < customAttributes.Length; i++)
			{
				RequiredClientPrivilegeAttribute attribute = (RequiredClientPrivilegeAttribute)customAttributes[i];
				RequiredClientPrivilege p = new RequiredClientPrivilege(attribute);
				serviceProvider.RequiredClientPrivileges.Add(p);
			}
			customAttributes = t.GetCustomAttributes(typeof(RequiredConfigurationRightAttribute), false);
			for (int i = 0; i < customAttributes.Length; i++)
			{
				RequiredConfigurationRightAttribute attribute = (RequiredConfigurationRightAttribute)customAttributes[i];
				RequiredConfigurationRight c = new RequiredConfigurationRight(attribute);
				serviceProvider.RequiredConfigurationRights.Add(c);
			}
			ServiceProviderSkeleton existing;
			// A second provider whose Name differs only by case collides with the first one. The
			// message names both assembly-qualified types so the two can be told apart.
			if (_nameToServiceProviderBases.TryGetValue(serviceProvider.Name, out existing))
			{
				throw new InvalidOperationException(string.Format("ServiceProvider Key Name [{0}] Current Value [{1}] New Value [{2}]", serviceProvider.Name, existing.GetType().AssemblyQualifiedName, serviceProvider.GetType().AssemblyQualifiedName));
			}
			// The provider is added by name before the Type check below. If that check throws, the
			// name entry is already present, but the exception stops the whole load anyway.
			_nameToServiceProviderBases.Add(serviceProvider.Name, serviceProvider);
			if (typeToProvider.TryGetValue(t, out existing))
			{
				throw new InvalidOperationException(string.Format("ServiceProvider Key Type [{0}] Current Value [{1}] New Value [{2}]", t.AssemblyQualifiedName, existing.GetType().AssemblyQualifiedName, serviceProvider.GetType().AssemblyQualifiedName));
			}
			// Only this map lets processServiceClass bind a class to its provider by Type.
			typeToProvider.Add(t, serviceProvider);
		}

		/// <summary>
		/// Registers one concrete ServiceClassSkeleton subclass together with its service methods.
		/// Every exception, including a missing provider or a method-level validation error, is
		/// caught at the end and logged, so only this class is skipped and the scan goes on.
		/// </summary>
		private static void processServiceClass(Type type, Dictionary<Type, ServiceProviderSkeleton> typeToProvider)
		{
			try
			{
				if (!type.IsAbstract && type.IsSubclassOf(typeof(ServiceClassSkeleton)))
				{
					object[] customAttributes = type.GetCustomAttributes(typeof(ServiceClassAttribute), false);
					// Only the first ServiceClassAttribute is used. A class without one is logged
					// and skipped rather than rejected.
					ServiceClassAttribute[] arrScvAttributes = customAttributes as ServiceClassAttribute[];
					if (arrScvAttributes.Length == 0)
					{
						DiagnosticsLogger.WriteErrorMessage(String.Format("ServiceClassBase ({0}) without a ServiceClass attribute.", type.FullName));
						return;
					}
					// Any instance field, public or not, makes the class be skipped. This includes
					// the compiler-generated backing fields of auto-properties, because these
					// flags also return them. Only one instance per class is ever stored.
					FieldInfo[] instanceFields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (instanceFields.Length != 0)
					{
						DiagnosticsLogger.WriteErrorMessage(String.Format("ServiceClassBase ({0}) contains instance class field ({1}).  ServiceClasses should have no instance fields.", type.FullName, instanceFields[0].Name));
						return;
					}
					ServiceClassAttribute attribute = arrScvAttributes[0];
					ServiceProviderSkeleton provider;
					// attribute.Provider is a Type, so the provider must be a concrete class found
					// in this same reflection scan. Otherwise the exception is caught and logged
					// below.
					if (!typeToProvider.TryGetValue(attribute.Provider, out provider))
					{
						throw new InvalidOperationException(string.Format("Provider {0} could not be found", attribute.Provider.Name));
					}
					// For example, provider "Accounts" with ClassName "Users" gives
					// "Accounts\Users", which is the key GetClassPath derives from "Users\List".
					string className = provider.Name + "\\" + attribute.ClassName;
					ServiceClassSkeleton newClass = Activator.CreateInstance(type) as ServiceClassSkeleton;

					customAttributes = type.GetCustomAttributes(typeof(RequiredLicenseAttribute), false);
					foreach (RequiredLicenseAttribute reqLic in customAttributes)
					{
						RequiredLicense r = new RequiredLicense(reqLic);
						newClass.RequiredLicenses.Add(r);
					}

					customAttributes = type.GetCustomAttributes(typeof(RequiredClientPrivilegeAttribute), false);
					foreach (RequiredClientPrivilegeAttribute reqPriv in customAttributes)
					{
						RequiredClientPrivilege p = new RequiredClientPrivilege(reqPriv);
						newClass.RequiredClientPrivileges.Add(p);
					}

					customAttributes = type.GetCustomAttributes(typeof(RequiredConfigurationRightAttribute), false);
					foreach (RequiredConfigurationRightAttribute reqConfRight in customAttributes)
					{
						RequiredConfigurationRight c = new RequiredConfigurationRight(reqConfRight);
						newClass.RequiredConfigurationRights.Add(c);
					}

					// The indexer means a later class with the same key silently replaces the
					// earlier one, unlike providers, which throw on a duplicate.
					_keyToServiceClassBases[className] = newClass;
					// Methods are keyed by the provider name and the bare ClassName, which gives
					// the three-part key produced by GetFullPath.
					processServiceMethods(provider, type, attribute.ClassName);
				}
			}
			catch (Exception exception)
			{
				DiagnosticsLogger.WriteErrorMessage(string.Format("Type {0} threw the following exception when attempting to be loaded.", type.FullName));
				DiagnosticsLogger.WriteError(exception);
			}
		}

		/// <summary>
		/// Static classes have no stored instance, so their class-level licenses, privileges and
		/// rights are gathered into lists and merged into each method definition further down. The
		/// provider is found by the ProviderName string, not by Type. A class without the attribute
		/// is ignored, and any exception is logged so that only this class is skipped.
		/// </summary>
		private static void processStaticServiceClass(Type type, Dictionary<Type, ServiceProviderSkeleton> typeToProvider)
		{
			try
			{
				if (type.IsStaticClass())
                {
                    var attr = type.FindAttributeOfType<Static.ServiceClassAttribute>();
					if (attr == null)
					{
						return;
					}
					// Find the RequiredAttribute attributes that may exist for this Type:
					var requiredLicenses = new List<RequiredLicense>();
					foreach (RequiredLicenseAttribute reqLicense in type.GetCustomAttributes(typeof(RequiredLicenseAttribute), false))
					{
						RequiredLicense r = new RequiredLicense(reqLicense);
						requiredLicenses.Add(r);
					}
					var requiredPrivileges = new List<RequiredClientPrivilege>();
					foreach (RequiredClientPrivilegeAttribute reqPriv in type.GetCustomAttributes(typeof(RequiredClientPrivilegeAttribute), false))
					{
						RequiredClientPrivilege p = new RequiredClientPrivilege(reqPriv);
						requiredPrivileges.Add(p);
					}
					var requiredRights = new List<RequiredConfigurationRight>();
					foreach (RequiredConfigurationRightAttribute reqConfRight in type.GetCustomAttributes(typeof(RequiredConfigurationRightAttribute), false))
					{
						RequiredConfigurationRight c = new RequiredConfigurationRight(reqConfRight);
						requiredRights.Add(c);
					}
					ServiceProviderSkeleton provider;
					// The provider must already be registered, either from this scan's provider
					// loop or, in principle, from any earlier registration in the name map.
					if (!_nameToServiceProviderBases.TryGetValue(attr.ProviderName, out provider))
					{
						throw new InvalidOperationException(string.Format("Provider {0} could not be found", attr.ProviderName));
					}

                    processStaticServiceMethodsForStaticServiceClass(provider, type, attr.ClassName, requiredLicenses, requiredPrivileges, requiredRights);
				}
			}
			catch (Exception exception)
			{
				DiagnosticsLogger.WriteErrorMessage(string.Format("Type {0} threw the following exception when attempting to be loaded.", type.FullName));
				DiagnosticsLogger.WriteError(exception);
			}
		}

		/// <summary>
		/// Scans the instance methods of the class, public and non-public, and keeps those with
		/// exactly one ServiceMethodAttribute. Each kept method becomes a ServiceMethod with its
		/// parameters and requirements. Invalid definitions throw, and the throw reaches
		/// processServiceClass's catch, so methods registered earlier in this loop stay registered
		/// while the rest of the class is abandoned.
		/// </summary>
		private static void processServiceMethods(ServiceProviderSkeleton provider, Type svcClassType, string svcClassName)
		{
			foreach (MethodInfo mi in svcClassType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				object[] customAttributes = mi.GetCustomAttributes(typeof(ServiceMethodAttribute), false);
				// Methods without the attribute are ordinary helpers and are passed over silently.
				if (customAttributes == null || customAttributes.Length == 0)
				{
					continue;  /* Not a Service Method (or at least not a properly defined one). */
				}
                    if (customAttributes.Length > 1)
                    {
                        throw new InvalidOperationException(
                                $"Only one {nameof(ServiceMethodAttribute)} is permitted for a method.");
                    }
				ServiceMethodAttribute attr = customAttributes[0] as ServiceMethodAttribute;
				// A null or empty name throws, because it would produce a key that ends in a
				// backslash.
				if (string.IsNullOrEmpty(attr.MethodName))
				{
					throw new InvalidOperationException("Service method name cannot be blank. Check ServiceMethodAttribute value.");
				}
				// The backslash is the path separator. A name containing one would shift the split
				// that GetClassPath performs on "Class\Method".
				if(attr.MethodName.Contains("\\"))
				{
					throw new InvalidOperationException("Service methods are not allowed to have '\\' in their name. Invalid service method name: "+attr.MethodName);
				}
				ServiceMethod method = new ServiceMethod();
				method.Name = attr.MethodName;

				// Create parameters
				customAttributes = mi.GetCustomAttributes(typeof(ServiceParameterAttribute), false);
				foreach (ServiceParameterAttribute parameterAttribute in customAttributes)
				{
					ServiceParameter parameter = new ServiceParameter(parameterAttribute);

					// Any direction other than In, not only Out, ends up in the output list.
					if (parameterAttribute.Direction == ServiceParameterDirection.In)
					{
						// Checked before Add, and the comparison ignores case. A second input
						// named "userId" after "UserId" throws ArgumentException. Input and output
						// lists are checked separately, so the same name may appear once in each.
						verifyParameters(parameter, method.InputParameters, method.Name);
						method.InputParameters.Add(parameter);
}
					else
					{
						verifyParameters(parameter, method.OutputParameters, method.Name);
						method.OutputParameters.Add(parameter);
					}
				}
				// Key example: provider "Accounts", class "Users", method "List" gives
				// "Accounts\Users\List". The requirement attributes read below do not affect the
				// key.
				string key = GetFullPath(provider.Name, svcClassName, method.Name);
                customAttributes = mi.GetCustomAttributes(typeof(RequiredClientPrivilegeAttribute), false);
				foreach (RequiredClientPrivilegeAttribute reqPriv in customAttributes)
				{
					RequiredClientPrivilege p = new RequiredClientPrivilege(reqPriv);
					method.RequiredClientPrivileges.Add(p);
				}

				customAttributes = mi.GetCustomAttributes(typeof(RequiredConfigurationRightAttribute), false);
				foreach (RequiredConfigurationRightAttribute reqConfRight in customAttributes)
				{
					RequiredConfigurationRight c = new RequiredConfigurationRight(reqConfRight);
					method.RequiredConfigurationRights.Add(c);
				}

				customAttributes = mi.GetCustomAttributes(typeof(RequiredLicenseAttribute), false);
				foreach (RequiredLicenseAttribute reqLicense in customAttributes)
				{
					RequiredLicense r = new RequiredLicense(reqLicense);
					method.RequiredLicenses.Add(r);
				}

				// Determine if the method should be traced or not.
				bool tracked = isTracked(mi, svcClassType, provider.GetType());

				// Only the static map is checked. A key already present in the instance map is
				// overwritten by the indexer below.
				if(_fullNameToStaticServiceMethodInstance.ContainsKey(key))
				{
					throw new InvalidOperationException("An new style service method was found already declared: "+key);
				}
				_fullNameToServiceMethodInstance[key] = new ServiceMethodInstance(mi, method, tracked);
			}
		}

        /// <summary>
        /// Keeps public static methods that carry StaticServiceMethodAttribute and take exactly
        /// (Request, ICoreContext), in that order. Any other signature is ignored without a log
        /// entry. Each kept method gets a definition with its parameters, its own requirements and
        /// the class-level requirements, and is registered under "Provider\Class\Method" in the
        /// static map.
        /// </summary>
        private static void processStaticServiceMethodsForStaticServiceClass(ServiceProviderSkeleton provider, Type serviceClassType, string serviceClassName, List<RequiredLicense> RequiredLicenses, List<RequiredClientPrivilege> RequiredPrivileges, List<RequiredConfigurationRight> RequiredRights)
        {
            // The query checks the two parameter types inline.
            // Helper.ArgumentListForStaticServiceMethods expresses the same signature for the
            // lookup used when reloading from the cache file.
            var methodsWithStaticServiceMethodDefinitions = from methodInfo in serviceClassType.GetMethods(ServiceItemCache.Helper.BindingFlagsForStaticServiceMethods)
                select new { methodInfo, attr = methodInfo.FindAttributeOfType<Static.StaticServiceMethodAttribute>() }
                into e
                where e.attr != null
                select new { e, parameters = e.methodInfo.GetParameters() }
                into e
                where e.parameters.Count() == 2
                where e.parameters[0].ParameterType == typeof(Meldanix.Types.Request)
                where e.parameters[1].ParameterType == typeof(ICoreContext)
                select new { Name = e.e.attr.MethodName, MethodInfo = e.e.methodInfo };

            foreach (var methodWithStaticServiceMethodDefinition in methodsWithStaticServiceMethodDefinitions)
            {
                var serviceMethodName = methodWithStaticServiceMethodDefinition.Name;

                if (StringUtils.IsNullOrEmpty(serviceMethodName))
                {
                    // The attribute definition did not have a method name, fall back to the method name itself.  As this is a service method and thus viewable in the client UI, do not add the class name to the method name.
                    serviceMethodName = methodWithStaticServiceMethodDefinition.MethodInfo.Name;
                }

                // The same separator rule as for instance methods. This runs after the fallback,
                // so a CLR method name cannot trip it.
                if(serviceMethodName.Contains("\\"))
                {
                    throw new InvalidOperationException("Service methods are not allowed to have '\\' in their name. Invalid service method name: "+serviceMethodName);
                }

                // Determine if the method should be traced or not.
                var tracked = isTracked(methodWithStaticServiceMethodDefinition.MethodInfo, serviceClassType, provider.GetType());

                // The resolved name, the MethodInfo and the tracking flag are fixed here.
                // Parameters and requirements are added through the definition's methods below.
                var serviceMethodDefinition = new Meldanix.Services.Static.ServiceMethodDefinition(serviceMethodName, methodWithStaticServiceMethodDefinition.MethodInfo, tracked);
                var inputParameterDefinitions = methodWithStaticServiceMethodDefinition.MethodInfo.FindAttributesOfType<Static.ServiceInputParameterAttribute>();
                foreach (var inputParameterDefinition in inputParameterDefinitions)
                {
                    var parameterDefinition = new Meldanix.Services.Static.StaticServiceParameterDefinition(inputParameterDefinition);
                    serviceMethodDefinition.AddInputParameter(parameterDefinition);
                }

                var outputParameterDefinitions = methodWithStaticServiceMethodDefinition.MethodInfo.FindAttributesOfType<Static.ServiceOutputParameterAttribute>();
                foreach (var outputParameterDefinition in outputParameterDefinitions)
                {
                    var parameterDefinition = new Meldanix.Services.Static.StaticServiceParameterDefinition(outputParameterDefinition);
                    serviceMethodDefinition.AddOutputParameter(parameterDefinition);
                }

                var requiredClientPrivilegeDefinitions = methodWithStaticServiceMethodDefinition.MethodInfo.FindAttributesOfType<RequiredClientPrivilegeAttribute>();
                foreach (var reqPriv in requiredClientPrivilegeDefinitions)
                {
                    RequiredClientPrivilege p = new RequiredClientPrivilege(reqPriv);
                    serviceMethodDefinition.AddRequiredClientPrivilege(p);
                }

                var requiredConfigurationRightsDefinitions = methodWithStaticServiceMethodDefinition.MethodInfo.FindAttributesOfType<RequiredConfigurationRightAttribute>();
                foreach (var reqConfRight in requiredConfigurationRightsDefinitions)
                {
                    RequiredConfigurationRight c = new RequiredConfigurationRight(reqConfRight);
                    serviceMethodDefinition.AddRequiredConfigurationRight(c);
                }

                var requiredLicenseDefinitions = methodWithStaticServiceMethodDefinition.MethodInfo.FindAttributesOfType<RequiredLicenseAttribute>();
                foreach (var reqLicense in requiredLicenseDefinitions)
                {
                    RequiredLicense r = new RequiredLicense(reqLicense);
                    serviceMethodDefinition.AddRequiredLicnese(r);
                }

                // Class-level requirements are appended after the method's own. The same
                // RequiredLicense, privilege and right objects are added to every method of the
                // class.
                foreach (var reqLicense in RequiredLicenses)
                { // From the protected StaticServiceClass has a complete set of methods.
                    serviceMethodDefinition.AddRequiredLicnese(reqLicense);
                }

                foreach (var reqPriv in RequiredPrivileges)
                { // From the protected StaticServiceClass has a complete set of methods.
                    serviceMethodDefinition.AddRequiredClientPrivilege(reqPriv);
                }
                
                foreach (var reqConfRight in RequiredRights)
                { // From the protected StaticServiceClass has a complete set of methods.
                    serviceMethodDefinition.AddRequiredConfigurationRight(reqConfRight);
                }

                // The key uses the definition's Name together with the attribute's ClassName,
                // which follows the same path rules as instance methods.
                var key = GetFullPath(provider.Name, serviceClassName, serviceMethodDefinition.Name);

                // The mirror of the check in processServiceMethods. It throws when the instance
                // map already holds this key, and the throw is caught and logged by
                // processStaticServiceClass.
                if(_fullNameToServiceMethodInstance.ContainsKey(key))
                {
                    throw new InvalidOperationException("An old style service method was found already declared: "+key);
                }

                // The indexer replaces an earlier static entry with the same key without
                // complaint.
                _fullNameToStaticServiceMethodInstance[key] = new Meldanix.Services.Static.ServiceMethodInstance(key, serviceMethodDefinition);
            }
        }

		// The first TrackService attribute found on the method, its class or its provider decides whether the method is tracked; without one it is not tracked
		private static bool isTracked(MethodInfo mi, Type svcClassType, Type svcProviderType)
		{
			// Checked from the most specific to the least: the method, then its class, then its
			// provider.
			var typesToCheck = new MemberInfo [] { mi, svcClassType, svcProviderType };

			foreach(var typeToCheck in typesToCheck)
			{
				// The false argument ignores TrackService attributes inherited from base classes
				// or overridden methods.
				object[] serviceLoggingConfigurations = typeToCheck.GetCustomAttributes(typeof(TrackServiceAttribute), false);

				for(int i = 0 ; i < serviceLoggingConfigurations.Length ; ++i)
				{
					// Returns on the first element, so only the first attribute of the first
					// member that has any decides. For example, a method with none, a class with
					// Track=false and a provider with Track=true gives false.
					return ((TrackServiceAttribute)serviceLoggingConfigurations[i]).Track;
				}
			}

			return false;
		}

		/// <summary>
		/// Tries the cache files in the order Directory.GetFiles returns them and stops at the
		/// first that loads. Any exception, for example from enumerating the temp directory, is
		/// logged and treated as "no file", so reflection runs instead.
		/// </summary>
		private static bool tryLoadServiceProvidersFromFile()
		{
			try
			{
				var fileLoaded = false;
                foreach (var file in getSoaCacheFiles())
                {
                    if (loadFromFile(file))
                    {
                        fileLoaded = true;
                        break;
                    }
                }
                return fileLoaded;
			}
			catch (Exception exception)
			{
				DiagnosticsLogger.WriteError(exception);

				return false;
			}
		}

        private static string[] getSoaCacheFiles()
        {
            // The wildcard matches the names getNewSoaCacheFile creates, such as
            // "Meldanix.Services service cache 3.soa".
            return System.IO.Directory.GetFiles(TempFileStorage.TempDirectory, "Meldanix.Services service cache*.soa");
        }

        private static string getNewSoaCacheFile()
        {
            var directory = TempFileStorage.TempDirectory;
            // Takes the lowest free index from 0 to 999. After 1000 existing files it throws, and
            // saveToFile's catch only logs that, so the scan result is still used but no cache is
            // written.
            for (int i = 0; i < 1000; i++)
            {
                var fileName = "Meldanix.Services service cache " + i + ".soa";
                var fullPath = System.IO.Path.Combine(directory, fileName);
                if (!System.IO.File.Exists(fullPath))
                {
                    // Writing an empty file makes the name exist at once, so a later File.Exists
                    // check on this index sees it as taken.
                    System.IO.File.WriteAllBytes(fullPath, new byte[0]); //Reserve the name.
                    return fullPath;
                }
                
            }
            throw new ApplicationException("Too many SOA cache files. Please remove some and try again.");
        }

		/// <summary>
		/// Writes the layout that loadFromFile reads back: the base directory, a path and
		/// last-write entry for every DLL, the SOA assembly paths, then providers, classes,
		/// instance methods and static methods. Any exception is logged and ignored, so a failed
		/// write never stops start-up.
		/// </summary>
		private static void saveToFile(List<string> dllFiles, List<Assembly> soaAssemblies)
		{
			try
			{
                    using (var writer = new XmlTextWriter(getNewSoaCacheFile(), System.Text.Encoding.UTF8))
				{
					writer.WriteStartDocument();
					writer.WriteStartElement("SoaServiceCache");
					{
						// loadFromFile compares this text exactly with the current base directory
						// and ignores files written for another one.
						writer.WriteElementString("BaseDirectory", AppDomain.CurrentDomain.BaseDirectory);
						writer.WriteStartElement("AllDlls");
						{
							foreach (string dll in dllFiles)
							{
								writer.WriteStartElement("Dll");
								{
									writer.WriteElementString("Path", dll);
									// UTC ticks are stored as an integer string, and loadFromFile
									// compares them exactly with the DLL's current last-write
									// time.
									writer.WriteElementString("LastWrite", System.IO.File.GetLastWriteTimeUtc(dll).Ticks.ToString());
								}
								writer.WriteEndElement();
							}
						}
						writer.WriteEndElement();

						writer.WriteStartElement("SoaAssemblies");
						{
							foreach (var assembly in soaAssemblies)
							{
								// CodeBase is a URI. LocalPath turns it into a file path, so it
								// can match the Path entries that loadFromFile keys its DLL
								// dictionary by.
								var uri = new Uri(assembly.CodeBase);
								writer.WriteElementString("AssemblyCodebase", uri.LocalPath);
							}
						}
						writer.WriteEndElement();





						writer.WriteStartElement("Providers");
						{
							// Each provider is written with its name key and assembly-qualified
							// type, so loadFromFile can recreate it through Type.GetType and
							// Activator.CreateInstance.
							foreach (KeyValuePair<string, ServiceProviderSkeleton> pair in _nameToServiceProviderBases)
							{
								writer.WriteStartElement("Provider");
								{
									writer.WriteElementString("Key", pair.Key);
									writer.WriteElementString("Type", pair.Value.GetType().AssemblyQualifiedName);
									writer.WriteStartElement("RequiredLicenses");
									{
										foreach (RequiredLicense license in pair.Value.RequiredLicenses)
										{
											writer.WriteStartElement("License");
											{
												// Each requirement is stored as the comma-separated
												// integers of its values, built by
												// buildPermissionIntegerString and parsed back by
												// parseRequiredLicenseString.
												writer.WriteElementString("Type", buildPermissionIntegerString<ServerProductCode>(license.License));
											}
											writer.WriteEndElement();
										}
									}
									writer.WriteEndElement();
									writer.WriteStartElement("RequiredClientPrivileges");
									{
										foreach (RequiredClientPrivilege priv in pair.Value.RequiredClientPrivileges)
										{
											writer.WriteStartElement("Privilege");
											{
												writer.WriteElementString("Type", buildPermissionIntegerString<ClientPrivilege>(priv.Privilege));
											}
											writer.WriteEndElement();
										}
									}
									writer.WriteEndElement();
									writer.WriteStartElement("RequiredConfigurationRights");
									{
										foreach (RequiredConfigurationRight right in pair.Value.RequiredConfigurationRights)
										{
											writer.WriteStartElement("Right");
											{
												writer.WriteElementString("Type", buildPermissionIntegerString<ConfigurationRight>(right.Privilege));
											}
											writer.WriteEndElement();
										}
									}
									writer.WriteEndElement();
								}
								writer.WriteEndElement();
							}
						}
						writer.WriteEndElement();

						writer.WriteStartElement("Classes");
						{
							// Classes are stored by their "Provider\ClassName" key, so reloading
							// does not recompute it from attributes.
							foreach (KeyValuePair<string, ServiceClassSkeleton> pair in _keyToServiceClassBases)
							{
								writer.WriteStartElement("Class");
								{
									writer.WriteElementString("Key", pair.Key);
									writer.WriteElementString("Type", pair.Value.GetType().AssemblyQualifiedName);
									writer.WriteStartElement("RequiredLicenses");
									{
										foreach (RequiredLicense license in pair.Value.RequiredLicenses)
										{
											writer.WriteStartElement("License");
											{
												writer.WriteElementString("Type", buildPermissionIntegerString<ServerProductCode>(license.License));
											}
											writer.WriteEndElement();
										}
									}
									writer.WriteEndElement();
									writer.WriteStartElement("RequiredClientPrivileges");
									{
										foreach (RequiredClientPrivilege priv in pair.Value.RequiredClientPrivileges)
										{
											writer.WriteStartElement("Privilege");
											{
												writer.WriteElementString("Type", buildPermissionIntegerString<ClientPrivilege>(priv.Privilege));
											}
											writer.WriteEndElement();
										}
									}
									writer.WriteEndElement();
									writer.WriteStartElement("RequiredConfigurationRights");
									{
										foreach (RequiredConfigurationRight right in pair.Value.RequiredConfigurationRights)
										{
											writer.WriteStartElement("Right");
											{
												writer.WriteElementString("Type", buildPermissionIntegerString<ConfigurationRight>(right.Privilege));
											}
											writer.WriteEndElement();
										}
									}
									writer.WriteEndElement();
								}
								writer.WriteEndElement();
							}
						}
						writer.WriteEndElement();

						writer.WriteStartElement("Methods");
						{
							// Instance methods and static methods share one element shape through
							// WriteServiceMethodElement, but they sit under different parents and
							// are rebuilt by different code on load.
							foreach (KeyValuePair<string, ServiceMethodInstance> pair in _fullNameToServiceMethodInstance)
                            {
                                WriteServiceMethodElement(writer,
                                                          pair.Key,
                                                          pair.Value.ServiceMethod.Name,
                                                          pair.Value.MethodInfo,
                                                          pair.Value.IsTracked,
                                                          pair.Value.ServiceMethod.InputParameters,
                                                          pair.Value.ServiceMethod.OutputParameters,
                                                          pair.Value.ServiceMethod.RequiredClientPrivileges,
                                                          pair.Value.ServiceMethod.RequiredConfigurationRights,
                                                          pair.Value.ServiceMethod.RequiredLicenses
                                                         );
							}
						}
						writer.WriteEndElement();
						writer.WriteStartElement("StaticMethods");
                        // Static definitions already include the class-level requirements merged
                        // in during reflection, so these come back as method-level entries.
                        foreach (var pair in _fullNameToStaticServiceMethodInstance)
                        {
                            WriteServiceMethodElement(writer,
                                                      pair.Key,
                                                      pair.Value.ServiceMethod.Name,
                                                      pair.Value.ServiceMethod.MethodInfo,
                                                      pair.Value.ServiceMethod.IsTracked,
                                                      pair.Value.ServiceMethod.InputParameters,
                                                      pair.Value.ServiceMethod.OutputParameters,
                                                      pair.Value.ServiceMethod.RequiredClientPrivileges,
                                                      pair.Value.ServiceMethod.RequiredConfigurationRights,
                                                      pair.Value.ServiceMethod.RequiredLicenses
                                                     );
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
					writer.WriteEndDocument();
				}
			}
			catch (Exception exception)
			{
				DiagnosticsLogger.WriteError(exception);
			}
		}

        /// <summary>
        /// Writes one Method element. Key is the dictionary key, SvcName the service name, and
        /// MiName with Type the CLR method name and its declaring type, which loadFromFile uses to
        /// look the MethodInfo up again. These are followed by the tracking flag, the parameters
        /// and the three requirement lists.
        /// </summary>
        private static void WriteServiceMethodElement(
            XmlTextWriter writer,
            string dictionaryKeyName,
            string serviceMethodName,
            MethodInfo backingMethodInfo,
            bool isTracked,
            IEnumerable<IServiceMethodParameterDefinition> inputParameters,
            IEnumerable<IServiceMethodParameterDefinition> outputParameters,
            IEnumerable<RequiredClientPrivilege> requiredClientPrivileges,
            IEnumerable<RequiredConfigurationRight> requiredConfigurationRights,
            IEnumerable<RequiredLicense> requiredLicenses
        )
        {
            writer.WriteStartElement("Method");
            writer.WriteElementString("Key", dictionaryKeyName);
            writer.WriteElementString("SvcName", serviceMethodName);
            writer.WriteElementString("MiName", backingMethodInfo.Name);
            writer.WriteElementString("Type", backingMethodInfo.DeclaringType.AssemblyQualifiedName);
            // bool.ToString gives "True" or "False", which both bool.TryParse and
            // Convert.ToBoolean accept on reload.
            writer.WriteElementString("IsTracked", isTracked.ToString());
            writer.WriteStartElement("InputParameters");
            {
                foreach (IServiceMethodParameterDefinition parameter in inputParameters)
                {
                    writer.WriteStartElement("Parameter");
                    {
                        writer.WriteElementString("Name", parameter.Name);
                        writer.WriteElementString("Required", Convert.ToString(parameter.IsRequired));
                        writer.WriteStartElement("DefaultValue");
                        // The default value goes into a CDATA section, so markup characters are
                        // kept as text, and InnerText returns the value on reload.
                        writer.WriteCData(parameter.DefaultValue);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement("OutputParameters");
            {
                foreach (IServiceMethodParameterDefinition parameter in outputParameters)
                {
                    writer.WriteStartElement("Parameter");
                    {
                        writer.WriteElementString("Name", parameter.Name);
                        writer.WriteElementString("Required", Convert.ToString(parameter.IsRequired));
                        writer.WriteStartElement("DefaultValue");
                        writer.WriteCData(parameter.DefaultValue);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement("RequiredClientPrivileges");
            {
                foreach (RequiredClientPrivilege priv in requiredClientPrivileges)
                {
                    writer.WriteStartElement("Privilege");
                    {
                        // Same integer-list format as the provider and class sections, read back
                        // by parseRequiredPrivilegeString.
                        writer.WriteElementString("Type", buildPermissionIntegerString<ClientPrivilege>(priv.Privilege));
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement("RequiredConfigurationRights");
            {
                foreach (RequiredConfigurationRight right in requiredConfigurationRights)
                {
                    writer.WriteStartElement("Right");
                    {
                        writer.WriteElementString("Type", buildPermissionIntegerString<ConfigurationRight>(right.Privilege));
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement("RequiredLicenses");
            {
                foreach (RequiredLicense license in requiredLicenses)
                {
                    writer.WriteStartElement("License");
                    {
                        writer.WriteElementString("Type", buildPermissionIntegerString<ServerProductCode>(license.License));
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            // Closes the Method element opened at the top. The start and end calls must stay
            // paired, or the elements written after it nest wrongly.
            writer.WriteEndElement();
        }

		/// <summary>
		/// Returns true only when the whole file has been applied. A file for another base
		/// directory is left in place. A file that is stale (different DLL count, missing DLL,
		/// changed timestamp, unknown SOA assembly), or that fails after the base-directory check,
		/// is deleted so the next start does not try it again.
		/// </summary>
		private static bool loadFromFile(string filePath)
		{
			bool fileLoaded = false;

			try
			{
				XmlDocument dom = new XmlDocument();
                    SecureXmlDocument.SecureLoad(dom, filePath);

				XmlNode baseDir = dom.SelectSingleNode("/SoaServiceCache/BaseDirectory");
				// A missing BaseDirectory node makes this line throw. The catch then treats the
				// file as unreadable but does not delete it, because fileLoaded is still false.
				if(baseDir.InnerText != AppDomain.CurrentDomain.BaseDirectory)
				{
					return false;
				}
				// From here on the file is known to belong to this install, so the catch deletes
				// it on failure.
				fileLoaded = true;

				//Dictionary of dlls.
				XmlNodeList dllNodes = dom.SelectNodes("/SoaServiceCache/AllDlls/Dll");
				var dictOfDllNameToLastWrite = new Dictionary<string,long>(StringComparer.InvariantCultureIgnoreCase);
				foreach (XmlNode dll in dllNodes)
				{
					var path = dll.SelectSingleNode("Path").InnerText;
					var lastWrite = dll.SelectSingleNode("LastWrite").InnerText;
					// Add throws on a duplicate path. The comparer ignores case, matching the
					// lookups made against getDlls paths.
					dictOfDllNameToLastWrite.Add(path, Convert.ToInt64(lastWrite));
				}
				var dllFilesList = getDlls();
				// The count check catches DLLs that were added or removed, and the loop below
				// catches renamed or rewritten ones. For example, 40 recorded DLLs against 41 now
				// present deletes the file and falls back to reflection.
				if(dllFilesList.Count != dictOfDllNameToLastWrite.Count)
				{
					System.IO.File.Delete(filePath);
					return false;
				}

				foreach(var dll in dllFilesList)
				{
					long lastWrite = 0;		
					// Exact tick equality. Rewriting a DLL with identical content still changes
					// its timestamp and invalidates the file.
					if(!dictOfDllNameToLastWrite.TryGetValue(dll, out lastWrite) || System.IO.File.GetLastWriteTimeUtc(dll).Ticks != lastWrite)
					{
						System.IO.File.Delete(filePath);
						return false;
					}
				}

				foreach (XmlNode assembly in dom.SelectNodes("/SoaServiceCache/SoaAssemblies/AssemblyCodebase"))
				{
					string dllFile = null;
					try
					{
						dllFile = assembly.InnerText;
						//unknown assembly
						if(!dictOfDllNameToLastWrite.ContainsKey(dllFile))
						{
							//need to reset the cache
							System.IO.File.Delete(filePath);
							return false;
						}
						// load the assembly
						Assembly.Load(AssemblyName.GetAssemblyName(dllFile));
					}
					catch(Exception e)
					{
						DiagnosticsLogger.WriteErrorMessage("Error attempting to load assembly with path: "+dllFile);
						DiagnosticsLogger.WriteError(e);
					}
				}
				// Providers, Classes, Methods
				foreach (XmlNode dllItem in dom.SelectNodes("/SoaServiceCache/Providers/Provider"))
				{
					string key = dllItem.SelectSingleNode("Key").InnerText;
					// Type.GetType returns null for an unresolvable name, and
					// Activator.CreateInstance then throws. The catch resets the maps and deletes
					// the file.
					ServiceProviderSkeleton temp = Activator.CreateInstance(Type.GetType(dllItem.SelectSingleNode("Type").InnerText)) as ServiceProviderSkeleton;

					foreach (XmlNode dllLicense in dllItem.SelectNodes("RequiredLicenses/License"))
					{
						RequiredLicense r = new RequiredLicense(new RequiredLicenseAttribute(parseRequiredLicenseString(dllLicense.SelectSingleNode("Type").InnerText)));
						temp.RequiredLicenses.Add(r);
					}
					foreach (XmlNode dllPriv in dllItem.SelectNodes("RequiredClientPrivileges/Privilege"))
					{
						RequiredClientPrivilege p = new RequiredClientPrivilege( new RequiredClientPrivilegeAttribute(parseRequiredPrivilegeString(dllPriv.SelectSingleNode("Type").InnerText)));
						temp.RequiredClientPrivileges.Add(p);
					}
					foreach (XmlNode dllRight in dllItem.SelectNodes("RequiredConfigurationRights/Right"))
					{
						RequiredConfigurationRight c = new RequiredConfigurationRight(new RequiredConfigurationRightAttribute(parseRequiredConfigurationRightString(dllRight.SelectSingleNode("Type").InnerText)));
						temp.RequiredConfigurationRights.Add(c);
					}
					// Add, not the indexer, so a repeated provider key in the file throws and
					// sends the load to the catch.
					_nameToServiceProviderBases.Add(key, temp);
				}
				foreach (XmlNode dllItem in dom.SelectNodes("/SoaServiceCache/Classes/Class"))
				{
					string key = dllItem.SelectSingleNode("Key").InnerText;
					ServiceClassSkeleton temp = Activator.CreateInstance(Type.GetType(dllItem.SelectSingleNode("Type").InnerText)) as ServiceClassSkeleton;

					foreach (XmlNode dllLicense in dllItem.SelectNodes("RequiredLicenses/License"))
					{
						RequiredLicense r = new RequiredLicense(new RequiredLicenseAttribute(parseRequiredLicenseString(dllLicense.SelectSingleNode("Type").InnerText)));
						temp.RequiredLicenses.Add(r);
					}
					foreach (XmlNode dllPriv in dllItem.SelectNodes("RequiredClientPrivileges/Privilege"))
					{
						RequiredClientPrivilege p = new RequiredClientPrivilege( new RequiredClientPrivilegeAttribute(parseRequiredPrivilegeString(dllPriv.SelectSingleNode("Type").InnerText)));
						temp.RequiredClientPrivileges.Add(p);
					}
					foreach (XmlNode dllRight in dllItem.SelectNodes("RequiredConfigurationRights/Right"))
					{
						RequiredConfigurationRight c = new RequiredConfigurationRight(new RequiredConfigurationRightAttribute(parseRequiredConfigurationRightString(dllRight.SelectSingleNode("Type").InnerText)));
						temp.RequiredConfigurationRights.Add(c);
					}
					// The indexer mirrors the reflection path, where a repeated class key keeps
					// the last entry.
					_keyToServiceClassBases[key] = temp;
				}

				foreach (XmlNode dllMethod in dom.SelectNodes("/SoaServiceCache/Methods/Method"))
				{
					string key = dllMethod.SelectSingleNode("Key").InnerText;
					String svcName = dllMethod.SelectSingleNode("SvcName").InnerText;
					String miName = dllMethod.SelectSingleNode("MiName").InnerText;
					String miType = dllMethod.SelectSingleNode("Type").InnerText;

					ServiceMethod sMethod = new ServiceMethod();
					sMethod.Name = svcName;

					foreach (XmlNode inputParameter in dllMethod.SelectNodes("InputParameters/Parameter"))
					{
						string paramName = inputParameter.SelectSingleNode("Name").InnerText;
						bool paramRequired = Convert.ToBoolean(inputParameter.SelectSingleNode("Required").InnerText);
						string defaultValue = inputParameter.SelectSingleNode("DefaultValue").InnerText;

						ServiceParameter param = new ServiceParameter(new ServiceParameterAttribute(paramName, paramRequired, defaultValue, ServiceParameterDirection.In));
						sMethod.InputParameters.Add(param);
					}
					foreach (XmlNode outputParameter in dllMethod.SelectNodes("OutputParameters/Parameter"))
					{
						string paramName = outputParameter.SelectSingleNode("Name").InnerText;
						bool paramRequired = Convert.ToBoolean(outputParameter.SelectSingleNode("Required").InnerText);
						string defaultValue = outputParameter.SelectSingleNode("DefaultValue").InnerText;

						ServiceParameter param = new ServiceParameter(new ServiceParameterAttribute(paramName, paramRequired, defaultValue, ServiceParameterDirection.Out));
						sMethod.OutputParameters.Add(param);
					}
					foreach (XmlNode dllPriv in dllMethod.SelectNodes("RequiredClientPrivileges/Privilege"))
					{
						RequiredClientPrivilege p = new RequiredClientPrivilege( new RequiredClientPrivilegeAttribute(parseRequiredPrivilegeString(dllPriv.SelectSingleNode("Type").InnerText)));
						sMethod.RequiredClientPrivileges.Add(p);
					}
					foreach (XmlNode dllRight in dllMethod.SelectNodes("RequiredConfigurationRights/Right"))
					{
						RequiredConfigurationRight c = new RequiredConfigurationRight(new RequiredConfigurationRightAttribute(parseRequiredConfigurationRightString(dllRight.SelectSingleNode("Type").InnerText)));
						sMethod.RequiredConfigurationRights.Add(c);
					}
					foreach (XmlNode dllLicense in dllMethod.SelectNodes("RequiredLicenses/License"))
					{
						RequiredLicense r = new RequiredLicense( new RequiredLicenseAttribute(parseRequiredLicenseString(dllLicense.SelectSingleNode("Type").InnerText)));
						sMethod.RequiredLicenses.Add(r);
					}
					bool isTracked;
					// TryParse leaves isTracked false when the text is not "True" or "False".
					bool.TryParse(dllMethod.SelectSingleNode("IsTracked").InnerText, out isTracked);
					// The lookup passes an empty parameter-type list, so only a parameterless
					// instance method with this name matches.
					var miDesc = new ServiceMethodInstance(Type.GetType(miType).GetMethod(miName, BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic, null, new Type[0], null), sMethod, isTracked);
					_fullNameToServiceMethodInstance.Add(key, miDesc);
				}

				foreach (XmlNode methodNode in dom.SelectNodes("/SoaServiceCache/StaticMethods/Method"))
				{
					// Resolves the MethodInfo through Helper with the (Request, ICoreContext)
					// signature. A bad IsTracked value throws here, because Convert.ToBoolean is
					// used rather than TryParse.
					var methodDefinition = ExtractStaticServiceMethodDefinition(methodNode);

                    foreach (XmlNode parameterNode in methodNode.SelectNodes("InputParameters/Parameter"))
                    {
                        var parameterDefinition = ExtractStaticServiceParameterDefinition(parameterNode);
                        methodDefinition.AddInputParameter(parameterDefinition);
                    }

                    foreach (XmlNode parameterNode in methodNode.SelectNodes("OutputParameters/Parameter"))
                    {
                        var parameterDefinition = ExtractStaticServiceParameterDefinition(parameterNode);
                        methodDefinition.AddOutputParameter(parameterDefinition);
                    }

                    foreach (XmlNode dllPriv in methodNode.SelectNodes("RequiredClientPrivileges/Privilege"))
                    {
                        RequiredClientPrivilege p = new RequiredClientPrivilege( new RequiredClientPrivilegeAttribute(parseRequiredPrivilegeString(dllPriv.SelectSingleNode("Type").InnerText)));
                        methodDefinition.AddRequiredClientPrivilege(p);
                    }
                    foreach (XmlNode dllRight in methodNode.SelectNodes("RequiredConfigurationRights/Right"))
                    {
                        RequiredConfigurationRight c = new RequiredConfigurationRight(new RequiredConfigurationRightAttribute(parseRequiredConfigurationRightString(dllRight.SelectSingleNode("Type").InnerText)));
                        methodDefinition.AddRequiredConfigurationRight(c);
                    }
                    foreach (XmlNode dllLicense in methodNode.SelectNodes("RequiredLicenses/License"))
                    {
                        RequiredLicense r = new RequiredLicense( new RequiredLicenseAttribute(parseRequiredLicenseString(dllLicense.SelectSingleNode("Type").InnerText)));
                        methodDefinition.AddRequiredLicnese(r);
                    }

					var key = methodNode.SelectSingleNode("Key").InnerText;
                    var serviceMethodInstance = new Meldanix.Services.Static.ServiceMethodInstance(key, methodDefinition);

					// Add throws on a duplicate key, which sends the whole load to the catch
					// below.
					_fullNameToStaticServiceMethodInstance.Add(key, serviceMethodInstance);
				}

				return true;
			}
			catch (Exception exception)
			{
				DiagnosticsLogger.WriteError(exception);
				// Fresh dictionaries drop whatever this file had already added to these three maps
				// before the next file or the reflection scan is tried.
				_nameToServiceProviderBases = new Dictionary<string, ServiceProviderSkeleton>(StringComparer.InvariantCultureIgnoreCase);
				_fullNameToServiceMethodInstance = new Dictionary<string, ServiceMethodInstance>(StringComparer.InvariantCultureIgnoreCase);
				_keyToServiceClassBases = new Dictionary<string, ServiceClassSkeleton>(StringComparer.InvariantCultureIgnoreCase);

				if(fileLoaded)
				{
					// Deleted only when the base directory matched, so cache files that belong to
					// other installs in the same temp directory survive.
					System.IO.File.Delete(filePath);
				}
				return false;
			}
		}

		/// <summary>
		/// Splits on commas and casts each integer to the enum. For example, "3,7" gives the two
		/// codes whose numeric values are 3 and 7. Non-numeric text throws FormatException, which
		/// loadFromFile's catch handles.
		/// </summary>
		private static ServerProductCode[] parseRequiredLicenseString(string licenseString)
		{
			string[] licenses = licenseString.Split(new char[]{','});
			ServerProductCode[] returnValue = new ServerProductCode[licenses.Length];
			for (int i = 0; i < licenses.Length; ++i)
			{
				returnValue[i] = (ServerProductCode)Convert.ToInt64(licenses[i]);
			}
			return returnValue;
		}

		/// <summary>
		/// The same parsing as for licenses, producing ConfigurationRight values. It reads what
		/// buildPermissionIntegerString wrote for the right lists.
		/// </summary>
		private static ConfigurationRight[] parseRequiredConfigurationRightString(string rightString)
		{
			string[] rights = rightString.Split(new char[]{','});
			ConfigurationRight[] returnValue = new ConfigurationRight[rights.Length];
			for (int i = 0; i < rights.Length; ++i)
			{
				returnValue[i] = (ConfigurationRight)Convert.ToInt64(rights[i]);
			}
			return returnValue;
		}

		/// <summary>
		/// The same parsing again, producing ClientPrivilege values. Every Privilege element in the
		/// file goes through here.
		/// </summary>
		private static ClientPrivilege[] parseRequiredPrivilegeString(string privString)
		{
			string[] priv = privString.Split(new char[]{','});
			ClientPrivilege[] returnValue = new ClientPrivilege[priv.Length];
			for (int i = 0; i < priv.Length; ++i)
			{
				returnValue[i] = (ClientPrivilege)Convert.ToInt64(priv[i]);
			}
			return returnValue;
		}

		/// <summary>
		/// Converts each enum value to its integer through Convert.ToInt64 and joins them with
		/// commas, with no separator before the first. For example, values numbered 2 and 5 give
		/// "2,5", and an empty list gives "".
		/// </summary>
		private static string buildPermissionIntegerString<T>(List<T> licenseList)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			bool first = true;
			foreach (T license in licenseList)
			{
				if (first)
				{
					sb.Append(Convert.ToInt64(license).ToString());
					first = false;
				}
				else
				{
					sb.AppendFormat(",{0}", Convert.ToInt64(license).ToString());
				}
			}
			return sb.ToString();
		}

        /// <summary>
        /// Reads the Name, Required and DefaultValue children that WriteServiceMethodElement wrote.
        /// A missing child makes SelectSingleNode return null, and the access then throws into
        /// loadFromFile's catch.
        /// </summary>
        private static Meldanix.Services.Static.StaticServiceParameterDefinition ExtractStaticServiceParameterDefinition( XmlNode parameterDefinitionNode )
        {
            var paramName = parameterDefinitionNode.SelectSingleNode("Name").InnerText;
            var paramRequired = Convert.ToBoolean(parameterDefinitionNode.SelectSingleNode("Required").InnerText);
            var defaultValue = parameterDefinitionNode.SelectSingleNode("DefaultValue").InnerText;

            return new Meldanix.Services.Static.StaticServiceParameterDefinition(paramName, paramRequired, defaultValue);
        }

        /// <summary>
        /// SvcName becomes the service name. MiName and Type locate the public static method
        /// through Helper, which returns null if no method with the expected signature exists.
        /// </summary>
        private static Meldanix.Services.Static.ServiceMethodDefinition ExtractStaticServiceMethodDefinition( XmlNode methodDefinitionNode )
        {
            var serviceName = methodDefinitionNode.SelectSingleNode("SvcName").InnerText;
            var methodName = methodDefinitionNode.SelectSingleNode("MiName").InnerText;
            var isTracked = Convert.ToBoolean(methodDefinitionNode.SelectSingleNode("IsTracked").InnerText);
            var methodInfo = Helper.FindMethodInfoOnStaticServiceClassType(Type.GetType(methodDefinitionNode.SelectSingleNode("Type").InnerText), methodName);

            return new Meldanix.Services.Static.ServiceMethodDefinition(serviceName, methodInfo, isTracked);
        }

		/// <summary>
		/// Throws ArgumentException when the list already has a parameter with the same name,
		/// ignoring case. For example, "UserId" followed by "userid" throws. Each call scans the
		/// whole list.
		/// </summary>
		private static void verifyParameters(ServiceParameter newParam, List<ServiceParameter> list, string methodName)
		{
			foreach (ServiceParameter param in list)
			{
                if (String.Compare(param.Name, newParam.Name, true) == 0)
				{
					throw new ArgumentException(newParam.Name + " is being added twice to " + methodName);
				}
			}
		}

		/// <summary>
		/// Example: ("P", "C", "M") gives "P\C\M", and an empty class gives "P\M". A null className
		/// throws NullReferenceException at the Length check.
		/// </summary>
		public static string GetFullPath(string providerName, string className, string methodName)
		{
			string path = className;
			if (path.Length > 0)
			{
				path += "\\" + methodName;
			}
			else
			{
				path = methodName;
			}
			path = providerName + "\\" + path;
			return path;
		}

		/// <summary>
		/// Joins without splitting, so ("P", "C\M") gives the same key as the three-argument form
		/// with ("P", "C", "M").
		/// </summary>
		public static string GetFullPath(string serviceProvider, string classAndMethod)
		{
			return serviceProvider + "\\" + classAndMethod;
		}

		internal static string GetClassPath(string serviceProvider, string classAndMethod)
		{
			// Only the last backslash counts. For example, ("P", "A\B\M") gives "P\A\B", and a
			// string without a backslash gives "P\".
			var methodSeparatorLoc = classAndMethod.LastIndexOf('\\');
			var classNameNoMethod = (methodSeparatorLoc >= 0 ? classAndMethod.Substring(0, methodSeparatorLoc) : string.Empty);
			return serviceProvider + "\\" + classNameNoMethod;
		}

        /// <summary>
        /// Collects the top-level DLLs of the base directory, then those of each
        /// semicolon-separated RelativeSearchPath entry resolved against it. The same list drives
        /// both the reflection scan and the cache-file fingerprint. A listed private path that does
        /// not exist makes Directory.GetFiles throw.
        /// </summary>
        private static List<string> getDlls()
        {
            var basePath = AppDomain.CurrentDomain.BaseDirectory;
            var dlls = new List<string>();
            dlls.AddRange(System.IO.Directory.GetFiles(basePath, "*.dll", System.IO.SearchOption.TopDirectoryOnly));

            var relativeSearchPath = AppDomain.CurrentDomain.RelativeSearchPath;
            if (!String.IsNullOrEmpty(relativeSearchPath))
            {
               var paths = relativeSearchPath.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
               foreach (var privatePath in paths)
               {
                  var fullPath = System.IO.Path.Combine(basePath, privatePath);
                  dlls.AddRange(System.IO.Directory.GetFiles(fullPath, "*.dll", System.IO.SearchOption.TopDirectoryOnly));
               }
            }
            return dlls;
        }
		#endregion
	}
}
