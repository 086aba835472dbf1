using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    internal static class TemplateManager
    {
        private static readonly string LexInputFileName = "LexerInputFile.lex";
        private static readonly string YaccInputFileName = "YaccInputFile.y";

        private static readonly Dictionary<string, string> _name2Content = new Dictionary<string, string>();
        private static readonly object _slock = new object();

        //***********************************************
        public static string GetLexInputFile()
        {
            // For an assembly named Meldanix.Expressions.Core this gives
            // "Meldanix.Expressions.Core.Resources.LexerInputFile.lex".
            var resourceName = GetAssemblyName() + @".Resources." + LexInputFileName;
            return GetTemplateContent(resourceName);
        }

        //***********************************************
        public static string GetYaccInputFile()
        {
            var resourceName = GetAssemblyName() + @".Resources." + YaccInputFileName;
            return GetTemplateContent( resourceName );
        }

        //***********************************************
        private static string GetTemplateContent( string name )
        {
            Guard.StringIsNotNullOrWhitespace( name, nameof( name ) );

            // Lookup and add both happen under the lock so two threads do not both
            // add the same name.
            string result;
            lock( _slock )
            {
                if( !_name2Content.TryGetValue( name, out result ) )
                {
                    // GetManifestResourceStream returns null when no resource has exactly this
                    // name. Nothing is cached in that case, so a later call tries the lookup
                    // again.
                    using( var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream( name) )
                    {
                        if( stream == null ) throw new Exception( "Unable to find resource stream " + name );
                        using( var reader = new StreamReader( stream ) )
                        {
                            // StreamReader with no encoding argument decodes as UTF-8 unless a
                            // byte order mark says otherwise.
                            result = reader.ReadToEnd();
                            _name2Content.Add( name, result );
                        }
                    }
                }
            }
            // Reached only if a null was ever cached under this name.
            if( result == null ) throw new Exception( "Unable to find resource stream " + name );
            return result;
        }

        //***********************************************
        private static string GetAssemblyName()
        {
            // Only the simple name is used, with no version or culture, so the prefix matches how
            // the resource names are built above.
            return Assembly.GetExecutingAssembly().GetName().Name;
        }
    }
}
