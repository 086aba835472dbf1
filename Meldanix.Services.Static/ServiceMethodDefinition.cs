/*
 * Describes one static service method as a contract: the reflected static method to call, its
 * declared input and output parameters, and the privileges, configuration rights and licenses it
 * needs. Parameters are registered one at a time through the Add methods, and adding a parameter
 * the set already holds throws. ServiceMethodInstance.Execute calls VerifyRequest, then invokes
 * the method through Execute, then calls VerifyResponse. Each check consumes matched names, writes
 * optional defaults into the request or response, and rejects missing required names and names
 * outside the contract.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Static
{
    internal sealed class ServiceMethodDefinition
    {
        private readonly string _name;
        private readonly MethodInfo _methodInfo;
        /// <summary>
        /// Parameter definitions are kept in hash sets, so a duplicate is found by the definition
        /// type's own equality, and Helper.AddParameter turns it into an exception.
        /// </summary>
        private readonly ISet<StaticServiceParameterDefinition> _inputParameters = new HashSet<StaticServiceParameterDefinition>();
        private readonly ISet<StaticServiceParameterDefinition> _outputParameters = new HashSet<StaticServiceParameterDefinition>();
        private readonly ISet<RequiredClientPrivilege> _requiredClientPrivileges = new HashSet<RequiredClientPrivilege>();
        private readonly ISet<RequiredConfigurationRight> _requiredConfigurationRights = new HashSet<RequiredConfigurationRight>();
        private readonly ISet<RequiredLicense> _requiredLicenses = new HashSet<RequiredLicense>();
        private readonly bool _isTracked;

        internal ServiceMethodDefinition(string name, MethodInfo methodInfo, bool isTracked)
        {
            _name = name;
            _methodInfo = methodInfo;
            _isTracked = isTracked;
        }

        private static class Helper
        {
            /// <exception cref="ArgumentException">If a parameter is being added twice.</exception>
            internal static void AddParameter(ISet<StaticServiceParameterDefinition> parameterSet,
                                              StaticServiceParameterDefinition parameter, string methodInfoName)
            {
                // HashSet.Add returns false when an equal definition is already present; the
                // method name in the message shows which contract was being built.
                if (!parameterSet.Add(parameter))
                {
                    throw new ArgumentException(parameter.Name + " is being added twice to " + methodInfoName);
                }
            }

            /// <summary>
            /// Example: the contract has a (required) and b (optional, default "x"), and the
            /// incoming names are a and c. a is consumed; b is absent, so "x" is added under b; c
            /// is left over, so an ApplicationException is raised.
            /// </summary>
            internal static void VerifyParameters(ServiceMethodDefinition serviceMethodDefinition,
                IParameterized parameterizedObject, ICollection<StaticServiceParameterDefinition> paramz, string message)
            {
                // A list, not a set, so a name sent twice matches only once and its second copy is
                // reported as undeclared.
                ICollection<string> parametersInRequest = ConvertParameterListToSet(parameterizedObject.Parameters);
                foreach (StaticServiceParameterDefinition sspd in paramz)
                {
                    // Remove both tests for the name and consumes it, so whatever remains after
                    // the loop is exactly the undeclared names.
                    if (!parametersInRequest.Remove(sspd.Name))
                    {
                        if (sspd.IsRequired)
                        {
                            throw new ArgumentException(message + " '" + sspd.Name + "' is missing for: " + serviceMethodDefinition);
                        }

                        // An optional parameter with a null or empty default is simply left
                        // absent. An added default is not in the working list, so it is never
                        // reported as undeclared.
                        if (!StringUtils.IsNullOrEmpty(sspd.DefaultValue))
                        {
                            parameterizedObject.AddParameter(sspd.Name, sspd.DefaultValue);
                        }
                    }
                }

                // Raised as ApplicationException, not ArgumentException, so a caller catching only
                // the missing-parameter case will not catch this one.
                if (parametersInRequest.HasItems())
                {
                    throw new ApplicationException(
                        string.Format("Request contains one or more parameters ( {0} ) not specified in the contract for: {1})",
                                            string.Join(", ", parametersInRequest), serviceMethodDefinition));
                }
            }

            private static ICollection<string> ConvertParameterListToSet(IParameterList parameterList)
            {
                IList<string> retVal = new List<string>();
                foreach (IParameter p in parameterList)
                {
                    retVal.Add(p.Name);
                }

                return retVal;
            }
        }

        internal string Name { get { return _name; } }
        internal MethodInfo MethodInfo { get { return _methodInfo; } }
        internal bool IsTracked { get { return _isTracked; } }

        internal ReadOnlyCollection<StaticServiceParameterDefinition> InputParameters
        {
            get { return _inputParameters.ToReadOnlyCollection(); }
        }

        internal ReadOnlyCollection<StaticServiceParameterDefinition> OutputParameters
        {
            get { return _outputParameters.ToReadOnlyCollection(); }
        }

        internal ReadOnlyCollection<RequiredClientPrivilege> RequiredClientPrivileges
        {
            get { return _requiredClientPrivileges.ToReadOnlyCollection(); }
        }

        internal ReadOnlyCollection<RequiredConfigurationRight> RequiredConfigurationRights
        {
            get { return _requiredConfigurationRights.ToReadOnlyCollection(); }
        }

        internal ReadOnlyCollection<RequiredLicense> RequiredLicenses
        {
            get { return _requiredLicenses.ToReadOnlyCollection(); }
        }

        /// <exception cref="ArgumentException">If the input parameter is being added twice to this ServiceMethodDefinition</exception>
        internal void AddInputParameter(StaticServiceParameterDefinition parameter)
        {
            Helper.AddParameter(_inputParameters, parameter, MethodInfo.Name);
        }

        /// <exception cref="ArgumentException">If the output parameter is being added twice to this ServiceMethodDefinition</exception>
        internal void AddOutputParameter(StaticServiceParameterDefinition parameter)
        {
            Helper.AddParameter(_outputParameters, parameter, MethodInfo.Name);
        }

        /// <summary>
        /// Unlike the parameter adders, the three requirement adders silently ignore a value
        /// already present, because HashSet.Add just returns false.
        /// </summary>
        internal void AddRequiredClientPrivilege(RequiredClientPrivilege parameter)
        {
            _requiredClientPrivileges.Add(parameter);
        }

        internal void AddRequiredConfigurationRight(RequiredConfigurationRight parameter)
        {
            _requiredConfigurationRights.Add(parameter);
        }

        internal void AddRequiredLicnese(RequiredLicense parameter)
        {
            _requiredLicenses.Add(parameter);
        }

        /// <exception cref="ArgumentException">
        /// If a required request parameter is missing from the request object.
        /// </exception>
        internal void VerifyRequest(Request request)
        {
            Helper.VerifyParameters(this, request, InputParameters, "Required input parameter");
        }

        /// <exception cref="ArgumentException">
        /// If a required response parameter is missing from the response object.
        /// </exception>
        internal void VerifyResponse(Response response)
        {
            // Defaults for optional outputs are written into the response object itself.
            Helper.VerifyParameters(this, response, OutputParameters, "Required output parameter");
        }

        public override string ToString()
        {
            // Serves as the method description in the exception messages built by
            // Helper.VerifyParameters.
            return
                String.Format("{0} (Method: '{1}', Type: '{2}'",
                              Name, MethodInfo.Name, MethodInfo.DeclaringType.AssemblyQualifiedName);
        }

        internal Response Execute(Request request, ICoreContext coreContext)
        {
            // The target is null, so the method must be static and take exactly a Request and an
            // ICoreContext. A return value that is not a Response becomes null through the as
            // cast. Exceptions thrown by the method arrive wrapped in TargetInvocationException.
            return MethodInfo.Invoke(null, new object[] { request, coreContext }) as Response;
        }
    }
}
