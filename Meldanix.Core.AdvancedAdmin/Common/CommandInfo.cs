/*
 * Checks a parsed CommandLine against a template collection: the constructor finds the command's
 * template, walks every template parameter, checks its presence and its regex, and copies accepted
 * values into a StringDictionary. Values shaped like <<name>> are held aside as sensitive
 * references instead, and ProcessSensitiveParameters later resolves them from a file, decodes them
 * and adds them to the same dictionary. Command-line parameters the template does not name only
 * produce an ignore message. IsValid is set only if the constructor met no error, and a second
 * ProcessSensitiveParameters call after keys were added would reach StringDictionary.Add with keys
 * already present, which throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using System.Text.RegularExpressions;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

using Meldanix.Localization;
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    /// <summary>
    /// A Command ID, with its parameters from the command line
    /// </summary>
    public class CommandInfo
    {
        /// <summary>
        /// A sensitive reference is any value wrapped in these two markers, for example
        /// &lt;&lt;dbpass&gt;&gt;; the whole wrapped text, markers included, later serves as the
        /// lookup key in the sensitive parameter file.
        /// </summary>
        public const string DefaultStartDelimiter = "<<";
        public const string DefaultEndDelimiter = ">>";

        /// <summary>
        /// Boolean expression expected to be invoked
        /// with values that have already been trimmed
        /// </summary>
        /// <param name="paramvalue"></param>
        /// <returns></returns>
        public static bool ParameterValueIsReference(string paramvalue)
        {
            // Null or empty input throws from the guard; surrounding whitespace is not stripped
            // here, so " <<x>>" with a leading space is not a reference.
            Guard.StringIsNotNullOrEmpty(paramvalue, "paramvalue");
            // Both ends are tested independently, so "<<>>" counts as a reference while "<<dbpass"
            // does not.
            return (paramvalue.StartsWith(DefaultStartDelimiter) && paramvalue.EndsWith(DefaultEndDelimiter));
        }

        #region Private Members

        /// <summary>
        /// Stays CommandId.Unknown when the command name is blank or has no template.
        /// </summary>
        private readonly CommandId _id = CommandId.Unknown;
        /// <summary>
        /// Keyed by template parameter name and holding only values that passed
        /// ParameterValueIsReference; these values stay out of _parameters until
        /// ProcessSensitiveParameters resolves them.
        /// </summary>
        private readonly Dictionary<string, SensitiveNameValueParameter> _sensitiveParameterReferences = new Dictionary<string, SensitiveNameValueParameter>();
        /// <summary>
        /// Accepted values by parameter name; StringDictionary keys ignore case, Add throws on a
        /// repeated key, and name-only parameters are stored as the string "true".
        /// </summary>
        private readonly StringDictionary _parameters = new StringDictionary();
        private readonly object _lock = new object();

        /// <summary>
        /// Assigned only at the end of the constructor, so it reflects the whole validation pass.
        /// </summary>
        private readonly bool _isValid = false;
        /// <summary>
        /// Defaults to true, so a command that fails template lookup still reports that admin
        /// rights are required.
        /// </summary>
        private readonly bool _requiresAdminRights = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Complete constructor
        /// </summary>
        /// <param name="commandline"></param>
        /// <param name="templates"></param>
        public CommandInfo(CommandLine commandline, CommandLineTemplateCollection templates)
        {
            // Guard
            Guard.VerifyArgumentNotNull(commandline, "commandline");
            Guard.VerifyArgumentNotNull(templates, "templates");

            // Local 
            bool haserrors = false; // set to true if complete set of command parameters and values not found


            // Validation runs in stages that share haserrors: template lookup, then per-parameter
            // checks, then notices about unused command-line arguments. Problems are written to
            // the console rather than thrown, so one run lists all of them; the later stages are
            // skipped only when lookup fails.
            CommandLineTemplate commandlinecommand = null;

            // Find Deployer Command Name in template
            {
                // Unknown
                if (String.IsNullOrWhiteSpace(commandline.CommandName))
                {
                    Console.WriteLine(Strings.GetString("STR_USS_ERR_NO_COMMAND"));
                    haserrors = true;
                }
                else if (!templates.TryGetCommandTemplate(commandline.CommandName.ToLowerInvariant(), out commandlinecommand) || commandlinecommand == null)
                {
                    // Reached when the lower-cased name finds no template, or when the lookup
                    // succeeds but yields a null template.
                    Console.WriteLine(Strings.GetString("STR_DEP_ERR_UNKNOWN_COMMAND"), commandline.CommandName);
                    haserrors = true;
                }
                else
                {
                    this._id = commandlinecommand.CommandId;

                    this._requiresAdminRights = commandlinecommand.RequiresAdminRights;

                    Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Command Name '{0}' Id {1}", commandline.CommandName, this.Id);
                }
            }

            // Verify complete set of command parameters and values from command line
            if (!haserrors)
            {
                // Dictionary to facilitate subsequent leftover parameter processing
                // Should one needed command parameter not be present in the command line,
                // this dictionary will lack that key
                Dictionary<string, string> nameParamValues = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

                #region Foreach Deployer Command Name line parameter get value from command line and add to StringDictionary, set haserrors if missing

                // Only the template's parameters are walked here; arguments the template does not
                // list are reported by the two loops after this one.
                foreach (CommandLineParameter commandlineparameter in commandlinecommand.Parameters.Values)
                {
                    SensitiveNameValueParameter sensitivenamevaluparameter = null;

                    if (commandlineparameter.ExpectsValue)
                    {
                        // if the parameter is composed of name-value pair, AND if the parameter name exists in the command line ...
                        string rawParameterValue; // presumably trimmed

                        // A name present with a blank value counts as absent, so a required
                        // parameter given a blank value fails as missing.
                        bool commandLineMatch = commandline.NameValueParameters.TryGetValue(commandlineparameter.Name, out rawParameterValue) && !string.IsNullOrWhiteSpace(rawParameterValue);

                        if (!commandLineMatch)
                        {
                            if (commandlineparameter.Required)
                            {
                                Console.WriteLine(Strings.GetString("STR_USS_ERR_MISSING_NAME_VALUE_PARAM"), commandline.CommandName, commandlineparameter.Name);
                                haserrors = true;
                            }
                            else
                            {
                                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Command '{0}' - Optional Name-value Parameter '{1}' NOT present", commandline.CommandName, commandlineparameter.Name);
                            }
                        }
                        else
                        {
                            // Local name-value param that matches a command line name

                            // Add to dictionary to facilitate leftover parameter processing
                            nameParamValues[commandlineparameter.Name] = rawParameterValue;

                            // Determine whether the value needs to be masked from the input echo,
                            // whether the command line value looks like a sensitive parameter reference
                            if(ParameterValueIsReference(rawParameterValue))
                            {
                                // Reference values skip pattern validation at this point because
                                // their real value is only known once ProcessSensitiveParameters
                                // decodes it; the pattern travels with the reference for that
                                // later check, and nothing goes into _parameters yet.
                                sensitivenamevaluparameter = new SensitiveNameValueParameter(
                                    commandlineparameter.Name,
                                    rawParameterValue,
                                    commandlineparameter.ValidationPattern);

                                this._sensitiveParameterReferences.Add(commandlineparameter.Name, sensitivenamevaluparameter);

                                #region Technical note

                                // MATCH PARAM NAME - VALUE AS REFERENCE
                                
                                // When the incoming parameter name and incoming value match,
                                // but it looks like the incoming value is a reference (e.g. "<<dbpass>>"),
                                // then this means the value has been enscrouded from standard input echo.
                                // In this case, record it as a sensitive parameter reference

                                #endregion
                            }
                            else
                            {
                                // A present value that fails its pattern fails the whole command
                                // even when the parameter is optional; its name is already in
                                // nameParamValues, so it is not also reported as ignored.
                                if (!validate(rawParameterValue, commandlineparameter.ValidationPattern))
                                {
                                    haserrors = true;

                                    if (commandlineparameter.Required)
                                    {
                                        Console.WriteLine(Strings.GetString("STR_USS_ERR_NAME_VALUE_REQ_PARAM_INVALID"), commandline.CommandName, commandlineparameter.Name);
                                    }
                                    else
                                    {
                                        Console.WriteLine(Strings.GetString("STR_USS_ERR_NAME_VALUE_OPT_PARAM_INVALID"), commandline.CommandName, commandlineparameter.Name);
                                    }

                                }
                                else
                                {
                                    // Only plain values that pass their pattern reach the
                                    // dictionary; with pattern ^\d+$, value 42 is added, while
                                    // value 4x makes the command invalid.
                                    _parameters.Add(commandlineparameter.Name, rawParameterValue);

                                    if (commandlineparameter.Required)
                                    {
                                        Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Command '{0}' - Required Name-value Parameter '{1}' value is valid", commandline.CommandName, commandlineparameter.Name);
                                    }
                                    else
                                    {
                                        Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Command '{0}' - Optional Name-value Parameter '{1}' value is valid", commandline.CommandName, commandlineparameter.Name);
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // A name-only template parameter is satisfied only by a bare -name
                        // argument; a name given as name=value lives in the other collection and
                        // does not count.
                        bool exists = commandline.NameOnlyParameters.Contains(commandlineparameter.Name);
                        if (!exists)
                        {
                            if (commandlineparameter.Required)
                            {
                                Console.WriteLine(Strings.GetString("STR_USS_ERR_NAME_ONLY_REQ_PARAM_MISSING"), commandline.CommandName, commandlineparameter.Name);
                                haserrors = true;
                            }
                            else
                            {
                                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Command '{0}' - Optional Name-only Parameter '{1}' not present", commandline.CommandName, commandlineparameter.Name);
                            }
                        }
                        else
                        {
                            nameParamValues[commandlineparameter.Name] = null;
                            // Presence is recorded as the string "true"; absence leaves no entry
                            // at all rather than "false".
                            _parameters.Add(commandlineparameter.Name, "true");
                            if (commandlineparameter.Required)
                            {
                                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Command '{0}' - Required Name-only Parameter '{1}' present", commandline.CommandName, commandlineparameter.Name);
                            }
                            else
                            {
                                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Command '{0}' - Optional Name-only Parameter '{1}' present", commandline.CommandName, commandlineparameter.Name);
                            }
                        }
                    }

                } // foreach required command line parameter

                #endregion

                #region Foreach command line name-value parameter, if not added to nameParamValues during preceding foreach loop, write ignore warning

                // Foreach parameter name-value pair from command line
                foreach (KeyValuePair<string, string> nameValueParameter in commandline.NameValueParameters)
                {
                    // If the dictionary doesn't contain the key
                    if (!nameParamValues.ContainsKey(nameValueParameter.Key))
                    {
                        // Write ignore warning and continue
                        Console.WriteLine(Strings.GetString("STR_USS_INFO_IGNORE_NAME_VALUE_PARAMETER"), commandline.CommandName, nameValueParameter.Key);

                    }
                }

                #endregion

                #region Foreach command line name-only parameter, if not added to nameParamValues during preceding foreach loop, write ignore warning

                // As with the name-value loop above, an unmatched argument only produces a console
                // notice and never sets haserrors, so extra arguments do not make the command
                // invalid. The comparer on nameParamValues ignores case, so a command-line DB
                // matches template parameter db.
                foreach (string nameOnlyParameter in commandline.NameOnlyParameters)
                {
                    // If the dictionary doesn't contain the key
                    if (!nameParamValues.ContainsKey(nameOnlyParameter))
                    {
                        // Write ignore warning and continue
                        Console.WriteLine(Strings.GetString("STR_USS_INFO_IGNORE_NAME_ONLY_PARAMETER"), commandline.CommandName, nameOnlyParameter);
                    }
                }

                #endregion

            }

            // Done
            if (!haserrors)
            {
                // Sensitive references have not been resolved at this point, so a command marked
                // valid can still fail later in ProcessSensitiveParameters.
                _isValid = true;
            }
        }

        #endregion

        #region Member Read-only Access Properties

        public CommandId Id { get { return _id; } }

        public bool IsValid { get { return _isValid; } }

        public bool RequiresAdminRights { get { return _requiresAdminRights; } }

        public bool HasSensitiveParameterReferences
        {
            get
            {
                // Every stored entry was created from a value that already passed this same test,
                // so the property is true exactly when at least one reference was recorded.
                return _sensitiveParameterReferences.Values.Any(o => ParameterValueIsReference(o.UnprotectedValue));
            }
        }

        public StringDictionary Parameters { get { return _parameters; } }
        #endregion

        /// <summary>
        /// Reads the file only when references exist, then resolves each reference by its full
        /// marked text, decodes the stored bytes as UTF-8, rejects empty text, applies the
        /// parameter's pattern again and adds the text to Parameters. All references are processed
        /// even after a failure, so each problem is reported; the result is true only if none
        /// failed, but references that did succeed stay added either way.
        /// </summary>
        public bool ProcessSensitiveParameters(string filepath)
        {
            Guard.StringIsNotNullOrWhitespace(filepath, "filepath");
            bool ok = false;

            // Initial ok state
            if (!this.HasSensitiveParameterReferences)
            {
                // With no references there is nothing to resolve, so the file is not read and the
                // call succeeds.
                ok = true;
                Console.WriteLine(Strings.GetString("STR_USS_INFO_SVP_NOT_REQUIRED"));
            }
            else
            {
                SensitiveParameterCollection sensitiveparameters = new SensitiveParameterCollection();

                // If the file cannot be processed, ok stays false and no reference is examined.
                if (sensitiveparameters.ProcessSensitiveParameterFile(filepath))
                {
                    Encoding enc = new UTF8Encoding();

                    // subok records a failure: it becomes true when any reference fails, and then
                    // ok stays false.
                    bool subok = false;

                    foreach (KeyValuePair<string, SensitiveNameValueParameter> kvp in this._sensitiveParameterReferences)
                    {
                        if (!ParameterValueIsReference(kvp.Value.UnprotectedValue))
                        {
                            subok = true;
                            Console.WriteLine(Strings.GetString("STR_USS_ERR_PARAM_NOT_A_REFERENCE"), kvp.Key);
                        }
                        else
                        {
                            SensitiveParameter sensitiveparameter;
                            // The lookup key is the reference text itself, markers included, for
                            // example <<dbpass>>.
                            if (!sensitiveparameters.TryGetValue(kvp.Value.UnprotectedValue, out sensitiveparameter))
                            {
                                subok = true;
                                Console.WriteLine(Strings.GetString("STR_USS_ERR_SVP_REFERENCE_NOT_FOUND"), kvp.Key, kvp.Value.UnprotectedValue, filepath);
                            }
                            else
                            {
                                #region Decrypt

                                byte[] prot = sensitiveparameter.Value;

                                string unprot = enc.GetString(prot);

                                if (String.IsNullOrEmpty(unprot))
                                {
                                    subok = true;
                                    Console.WriteLine(Strings.GetString("STR_USS_ERR_SVP_PARAM_NULL_OR_EMPTY"), kvp.Key);
                                }
                                else if (!validate(unprot, kvp.Value.ValidationPattern))
                                {
                                    // The decoded value must satisfy the same pattern the template
                                    // gives for a plain command-line value.
                                    subok = true;
                                    Console.WriteLine(Strings.GetString("STR_USS_ERR_SVP_PARAM_INVALID"), kvp.Key);
                                }
                                else
                                    this._parameters.Add(kvp.Key, unprot);

                                #endregion
                            }
                        }
                    }

                    // ok becomes true only when every reference was found, decoded to non-empty
                    // text and matched its pattern.
                    if (!subok)
                    {
                        ok = true;
                    }
                }
            }

            return ok;
        }


        #region Support methods


        /// <summary>
        /// Any value passes when the pattern is null, empty or whitespace. Regex.IsMatch looks for
        /// a match anywhere in the value, so an unanchored pattern \d+ accepts abc1; a null or
        /// empty value throws from the guard instead of returning false.
        /// </summary>
        bool validate(string paramvalue, string validationpattern)
        {
            Guard.StringIsNotNullOrEmpty(paramvalue, "paramvalue");
            return string.IsNullOrWhiteSpace(validationpattern) || Regex.IsMatch(paramvalue, validationpattern);
        }


        #endregion

        /// <summary>
        /// Pairs a template parameter name with the raw reference text from the command line and
        /// the template's pattern, kept until ProcessSensitiveParameters resolves it.
        /// </summary>
        class SensitiveNameValueParameter
        {
            private readonly string _name;
            private readonly object _lock = new object();
            private readonly string _unprotectedValue = null;
            /// <summary>
            /// this can potentially effect the decrypted sensitive value
            /// since we've already preshadowed with an edit check,
            /// and we've already null/emptychecked the value
            /// </summary>
            private readonly string _validationPattern = null;


            public SensitiveNameValueParameter(string name, string unprotectedvalue, string validationpattern)
            {
                Guard.StringIsNotNullOrWhitespace(name, "name");
                // The value must be non-empty but may be whitespace; the pattern may be null,
                // which validate treats as accepting every value.
                Guard.StringIsNotNullOrEmpty(unprotectedvalue, "unprotectedvalue");

                _name = name;
                _unprotectedValue = unprotectedvalue;
                _validationPattern = validationpattern;

            }

            public string Name { get { return _name; } }

            public string UnprotectedValue { get { return _unprotectedValue; } }

            public string ValidationPattern { get { return _validationPattern; } }
        }

    }

}
