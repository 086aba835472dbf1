/*
 * Provides two helpers for lists of CodeProject: a comparer that orders projects by Name, and a
 * predicate object whose Match tests a project against a stored ID, language and type.
 */
using System.Collections.Generic;
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    public sealed class CodeProjectAlphabeticalComparer : IComparer<CodeProject>
    {
        Comparer<string> comparerString = Comparer<string>.Default;

        /// <summary>
        /// Reads Name from both arguments. Comparer&lt;string&gt;.Default puts a null Name before
        /// any string.
        /// </summary>
        public int Compare(CodeProject x, CodeProject y)
        {
            return comparerString.Compare(x.Name, y.Name);
        }
    }


    public sealed class CodeProjectSearchPredicate
    {
        private long _id;
        private ScriptLanguage _language;
        private ProjectType _type;

        public CodeProjectSearchPredicate(long id, 
                                          ScriptLanguage language,
                                          ProjectType type)
        {
            _id = id;
            _language = language;
            _type = type;
        }

        /// <summary>
        /// All three values must be equal, so a project with a matching ID but a different language
        /// or type does not match.
        /// </summary>
        public bool Match(CodeProject project)
        {
            return _id == project.ID && _language == project.Language && _type == project.Type;
        }
    }
}
