/*
 * Turns arguments into a command name plus parameters. A raw string is first split on whitespace
 * outside quotes; the first argument is then tried as a /command, and each other argument is
 * classified as -name=value, -name or /command. Name-value pairs go into a case-insensitive
 * dictionary and bare names into a case-insensitive set, both without the leading dash, while
 * -if=path reads that file, splits it the same way and feeds its tokens back through the same
 * classifier. A conflicting duplicate value or a second, different command throws
 * DeployerException; milder problems are only written to the console.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Text.RegularExpressions;

using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Common;
using System.Linq;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    /// <summary>
    /// Command Line that has been parsed by this class
    /// </summary>
    public class CommandLine
    {
        /// <summary>
        /// Unanchored: it finds a dash or Unicode hyphen, a name of letters, digits or underscores,
        /// '=' and at least one non-space character anywhere in the argument. It is tested before
        /// the name-only pattern, which would also match every name-value argument.
        /// </summary>
        private const string parameterNameValueExpression = @"[-\u2010-\u2015][a-zA-Z0-9_]+=[\S]+";
        private const string parameterNameOnlyExpression = @"[-\u2010-\u2015][a-zA-Z0-9_]+";
        /// <summary>
        /// Anchored: the whole argument must be a slash followed by characters that are neither
        /// whitespace nor slashes, so /deploy is a command while /a/b and deploy are not.
        /// </summary>
        private const string parameterCommandNameExpression = @"^/[^\s/]+$";
        private const string redactedValue = "***";

        private readonly Dictionary<string, string> _nameValueParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _nameOnlyParameters = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private readonly string[] _rawArgs = null;
        private readonly string _rawArgsString = String.Empty;
        /// <summary>
        /// Stays null when no argument is a command. It is stored lower-cased, and if the first
        /// argument was not a command, a later argument, including one read from an input file, can
        /// still set it.
        /// </summary>
        private string _commandName = null;

        /// <summary>
        /// To help catch malformed arg lines that are otherwise grammatically valid
        /// </summary>
        private static readonly char[] ArgDelimiters = new char[] { Convert.ToChar(@"-"),
                                                                    Convert.ToChar(@"‒"), // 8210
                                                                    Convert.ToChar(@"–"), // 8211
                                                                    Convert.ToChar(@"—"), // 8212
                                                                    Convert.ToChar(@"―"), // 8213
                                                                    Convert.ToChar(@"=") };

        /// <summary>
        /// Removes double quotes only at the ends of a value: "a b" becomes a b, while a"b keeps
        /// its quote.
        /// </summary>
        private static readonly char[] TrimDoubleQuotes = new char[] { Convert.ToChar(@"""") };


        /// <summary>
        /// Splits on whitespace outside quotes, trims each piece and drops empty ones, so /deploy
        /// -name="a b" gives two tokens, with the quoted space staying inside the second.
        /// </summary>
        public static string[] CommandLineArgsFromString(string commandlinestring)
        {
            return commandlinestring.Split(quoteAwareWhitespaceController)
                        .Select(arg => arg.Trim())
                        .Where(arg => !String.IsNullOrEmpty(arg))
                        .ToArray();
        }


        /// <summary>
        /// Decides per character whether to split, carrying quote and escape state between
        /// characters in the ref flags. A backslash only stops the next character from toggling a
        /// quote, and an escaped space still splits. Inside one kind of quote the other kind is
        /// literal, so in "it's" the apostrophe does not open a single quote.
        /// </summary>
        private static bool quoteAwareWhitespaceController(char c, ref bool insinglequote, ref bool indoublequote, ref bool isescaping)
        {
            bool whitesplit = false;

            if (c == '\\' && !isescaping)
            {
                isescaping = true;
            }
            else
            {
                if (c == '\"' && !isescaping && !insinglequote)
                {
                    indoublequote = !indoublequote;
                }
                if (c == '\'' && !isescaping && !indoublequote)
                {
                    insinglequote = !insinglequote;
                }

                // Clearing the flag here limits an escape to exactly one following character, so
                // two backslashes in a row leave no escape pending.
                isescaping = false;

                whitesplit = !insinglequote && !indoublequote && Char.IsWhiteSpace(c);
            }

            return whitesplit;
        }

        /// <summary>
        /// An empty array leaves CommandName null and both collections empty. Arguments are handled
        /// in order, so the parameters from an -if file are merged at the point where the -if
        /// appears.
        /// </summary>
        public CommandLine(String[] args)
        {
            Guard.VerifyArgumentNotNull(args, "args");

            _rawArgs = args;

            if (args.HasItems())
            {
                StringBuilder rawstringbuilder = new StringBuilder();
                foreach (string arg in args)
                {
                    rawstringbuilder.Append(arg);
                    rawstringbuilder.Append(" ");
                }
                _rawArgsString = rawstringbuilder.ToString();

                string commandnameStr = null;

                // If the first argument is not a command, every argument including the first is
                // classified as a parameter, so a command appearing later still sets CommandName.
                if (!tryGetCommandName(args.First(), out commandnameStr))
                {
                    Console.WriteLine("Error: Argument '{0}' Missing Command", args.First());
                    processCommandLineArgs(args);
                }
                else
                {
                    // SET COMMAND
                    this._commandName = commandnameStr.ToLowerInvariant();

                    // This is just useful to have a queue
                    Queue<string> argsqueue = new Queue<string>(args);
                    // Remove the command, leaving the less-one queue
                    argsqueue.Dequeue();

                    // The command was dequeued first so that processCommandLineArgs does not see
                    // it again and warn about a duplicate command.
                    processCommandLineArgs(argsqueue);
                }
            }
        }


        public CommandLine(string rawcommandline) : this(CommandLineArgsFromString(rawcommandline))
        {

        }

        public string[] RawArgs { get { return _rawArgs; } }
        public string CommandName { get { return _commandName; } }
        public Dictionary<string, string> NameValueParameters { get { return _nameValueParameters; } }
        public HashSet<string> NameOnlyParameters { get { return _nameOnlyParameters; } }

        /// <summary>
        /// Rebuilds the text from the raw arguments as given rather than from parsed values, so
        /// input-file contents do not appear and the result ends with a space.
        /// </summary>
        public override String ToString()
        {
            StringBuilder commandlineargs = new StringBuilder();
            foreach (string rawarg in _rawArgs)
            {
                commandlineargs.Append(rawarg);
                commandlineargs.Append(" ");
            }

            return commandlineargs.ToString();
        }



        /// <summary>
        /// Succeeds only when the file exists, holds non-whitespace text and yields at least one
        /// token; a missing or blank file is reported on the console and leaves args null.
        /// </summary>
        private bool tryGetArgsFromFile(string filepath, out IEnumerable<string> args)
        {
            Guard.StringIsNotNullOrWhitespace(filepath, "filepath");

            bool success = false;
            args = null;
            if (!System.IO.File.Exists(filepath))
            {
                Console.WriteLine("Error: Missing or Invalid Input File '{0}'", filepath);
            }
            else
            {
                string fileContents = System.IO.File.ReadAllText(filepath);

                if (String.IsNullOrWhiteSpace(fileContents))
                {
                    Console.WriteLine("Warning: Empty Input File '{0}'", filepath);
                }
                else
                {
                    args = CommandLineArgsFromString(fileContents);
                    if (args.HasItems())
                    {
                        success = true;
                    }
                }
            }

            return success;
        }


        /// <summary>
        /// Returns true only when arg is a command and no command was set yet, in which case it
        /// also sets CommandName. A repeat of the current command, compared ignoring case, only
        /// warns and returns false with commandname filled; a different command throws; for a
        /// non-command argument commandname is null.
        /// </summary>
        private bool tryGetCommandName(string arg, out string commandname)
        {
            Guard.StringIsNotNullOrWhitespace(arg, "arg");

            bool success = false;

            commandname = getCommandName(arg); // trimmed

            if (!string.IsNullOrWhiteSpace(commandname))
            {
                if (!String.IsNullOrWhiteSpace(this.CommandName))
                {
                    // Startling display if two command arguments are specified
                    if (string.Compare(commandname, this.CommandName, true) != 0)
                    {
                        throw new DeployerException(DeployerMessageCode.CommandLineArgs, DeployerMessageSubCode.Unexpected, "Argument '" + arg + "' Unexpected Command '" + commandname + "' (Existing command '" + this.CommandName + "')");
                    }

                    Console.WriteLine("Warning: Argument '{0}' is duplicate command '{1}'", arg, this.CommandName);


                }
                else
                {
                    // Note that input files might be specified, so the command name might not be the first
                    // command name we encounter

                    success = true;
                    this._commandName = commandname.ToLowerInvariant();
                    Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Argument '" + arg + "' is command '" + this.CommandName + "'");
                }
            }

            if (!success)
            {
                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Argument '" + arg + "': not a command");
            }

            return success;
        }



        private void processCommandLineArgs(IEnumerable<string> rawargs)
        {
            Guard.VerifyArgumentNotNull(rawargs, "rawargs");

            foreach (string rawarg in rawargs)
            {
                #region Started by a dash or unicode hyphen?

                Match match = Regex.Match(rawarg, parameterNameValueExpression);
                if (match.Success)
                {
                    // ***********************  NAME-VALUE PAIR  *************************                       

                    KeyValuePair<String, String>? arg = null;
                    if (tryGetNameValuePair(rawarg, out arg))
                    {
                        // Only the lower-case key if starts an input file; -IF=x is stored as an
                        // ordinary parameter because this comparison is case-sensitive.
                        if (arg.Value.Key == "if")
                        {
                            Console.WriteLine("Argument '{0}': Input File '{1}'", rawarg, arg.Value.Value);
                            IEnumerable<string> inputfileargs;
                            if (tryGetArgsFromFile(arg.Value.Value, out inputfileargs))
                            {
                                // The file's tokens pass through this same method, so they may
                                // hold parameters, a command or further -if entries; a file that
                                // cannot be read is skipped after its message.
                                processCommandLineArgs(inputfileargs);
                            }
                        }
                        else
                        {
                            processNameValuePair(arg.Value);
                        }
                    }

                    #endregion
                }
                else
                {
                    // ***********************  NAME-ONLY (STANDALONE) PARAM *************************           

                    match = Regex.Match(rawarg, parameterNameOnlyExpression);
                    if (match.Success)
                    {
                        // Substring(1) drops the leading dash or hyphen, so -force is stored as
                        // force.
                        processNameOnlyArg(rawarg.Substring(1));
                    }
                    else
                    {
                        string commandnameStr = null;
                        // Invalid is printed for blank arguments and for arguments that are not
                        // command-shaped; a repeat of the current command returns false but fills
                        // commandnameStr, so it gets only the duplicate warning.
                        if (String.IsNullOrWhiteSpace(rawarg) || (!tryGetCommandName(rawarg, out commandnameStr) && commandnameStr == null))
                            Console.WriteLine("Argument '{0}' Invalid", rawarg);
                    }

                }
            }
        }


        private String getCommandName(String rawarg)
        {
            Guard.StringIsNotNullOrWhitespace(rawarg, "rawarg");

            String command = null;

            Match match = Regex.Match(rawarg, parameterCommandNameExpression);
            if (match.Success)
            {
                command = rawarg.Substring(1);
                Utilities.Log(Microsoft.Extensions.Logging.LogLevel.Trace, "Argument '" + rawarg + "': is a command");
            }
            return command;
        }

        /// <summary>
        /// Repeating a name with an identical value (ordinal, case-sensitive comparison) only
        /// warns, and any other value throws DeployerException: -env=prod followed by -ENV=prod
        /// warns, while -env=prod followed by -env=Prod throws.
        /// </summary>
        private void processNameValuePair(KeyValuePair<String, String> namevaluepair)
        {
            Guard.StringIsNotNullOrWhitespace(namevaluepair.Key, "Key");
            Guard.StringIsNotNullOrWhitespace(namevaluepair.Value, "Value");

            String exstingvalue = null;
            if (NameValueParameters.TryGetValue(namevaluepair.Key, out exstingvalue))
            {
                if (namevaluepair.Value != exstingvalue)
                {
                    throw new DeployerException(DeployerMessageCode.CommandLineArgs, DeployerMessageSubCode.Duplicate, "Duplicate Parameter Name '" + namevaluepair.Key + "' (different values)");
                }
                else
                {
                    Console.WriteLine("Warning: Duplicate Parameter Name '{0}' (same value)", namevaluepair.Key);
                }
            }
            else
            {
                _nameValueParameters.Add(namevaluepair.Key, namevaluepair.Value);
            }
        }


        private bool tryGetNameValuePair(string arg, out KeyValuePair<String, String>? kvp)
        {
            Guard.StringIsNotNullOrWhitespace(arg, "arg");

            kvp = null;
            bool error = false;

            // Split only serves to find the name: the '=' that the caller's regex matched
            // guarantees at least two pieces, and for -db=x the pieces are empty, db and x, so
            // split[1] is the name.
            string[] split = arg.Split(ArgDelimiters);

            string name = null;
            string valueTrimmed = null;

            if (string.IsNullOrWhiteSpace(split[1]))
            {
                error = true;
                Console.WriteLine("Error: Argument Invalid - Null or Empty Parameter Name");
            }
            else
            {
                name = split[1]; // if name is not empty, trimming names is inadvisible

                // The value is everything after the first '=', so hyphens and further '=' signs
                // inside it survive: -conn=a=b-c gives name conn and value a=b-c.
                int rawValueIndex = arg.IndexOf('=') + 1; // first 
                string rawValue = arg.Substring(rawValueIndex).Trim(TrimDoubleQuotes);

                // A value made only of double quotes, such as -p="", is empty after trimming and
                // is rejected.
                if (string.IsNullOrWhiteSpace(rawValue))
                {
                    error = true;
                    Console.WriteLine("Warning: Argument Invalid - Parameter Name '{0}' Null or Empty Value", name);
                }
                else
                {
                    valueTrimmed = rawValue;
                }
            }

            if (!error)
            {
                kvp = new KeyValuePair<string, string>(name, valueTrimmed);
            }

            return !error;
        }


        private void processNameOnlyArg(String arg)
        {
            Guard.StringIsNotNullOrWhitespace(arg, "arg");

            String existingvalue = null;
            // The set ignores case, so -Force after -force only warns, and the first spelling is
            // kept.
            if (NameOnlyParameters.TryGetValue(arg, out existingvalue))
            {
                Console.WriteLine("Warning: Duplicate Name-only Arg '{0}'", arg);
            }
            else
            {
                _nameOnlyParameters.Add(arg);
            }
        }

    }


}
