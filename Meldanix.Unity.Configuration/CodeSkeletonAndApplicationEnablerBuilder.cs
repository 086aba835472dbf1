/*
 * Builds generated script source from CodeDom. ApplicationEnablerCodeSkeletonBuilder takes the
 * base skeleton and adds one import. CodeSkeleton holds the namespace tree and the script
 * language. GetSourceCode applies a template's indent, root namespace and usings to that tree,
 * renders it in the language, then assembles the output from the template's items. The root
 * namespace and usings are written into the held namespace itself, so they stay for later calls
 * and later ToString results.
 */
using System;
using System.Text;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using System.IO;
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration
{
    internal class ApplicationEnablerCodeSkeletonBuilder : CodeSkeletonBuilder
    {
        public override CodeSkeleton GenerateSkeleton(string name, ScriptLanguage language, string description, bool isLibrary)
        {
            CodeSkeleton newSkeleton = base.GenerateSkeleton(name, language, description, isLibrary);
            // The import is added to the namespace the base builder returned, so it is rendered
            // with that skeleton's other imports.
            newSkeleton.Namespace.Imports.Add(new CodeNamespaceImport("Meldanix.Unity.ApplicationEnabler"));

            return newSkeleton;
        }
    }
    

    /// <summary>
    /// Represents a skeleton class file. Allows the source code of the result
    /// to be generated.
    /// </summary>
    public sealed class CodeSkeleton
    {
        private CodeNamespace _myNamespace;
        private string _name;
        private ScriptLanguage _language;

        internal CodeNamespace Namespace
        {
            get
            {
                return _myNamespace;
            }
        }
        /// <summary>
        /// The namespace is kept by reference, so changes made through Namespace or GetSourceCode
        /// all act on the one tree that is rendered.
        /// </summary>
        internal CodeSkeleton(string name, ScriptLanguage language, CodeNamespace ns)
        {
            _name = name;
            _language = language;
            _myNamespace = ns;
        }

        public override string ToString()
        {
            return this.GetSourceCode(null);
        }

        /// <summary>
        /// A null template falls back to the default template, so the later template checks always
        /// see a template.
        /// </summary>
        public string GetSourceCode(CodeGenerationOptions.Template template)
        {
            // Set indent string.
            CodeGeneratorOptions cgo = getOptions();
            if (template == null)
            {
                template = CodeGenerationOptions.Template.Default;
            }
            cgo.IndentString = template.CodeGenerationOptions.IndentString;
            if (!String.IsNullOrEmpty(template.CodeGenerationOptions.RootNamespace))
            {
                // The configured root namespace replaces the generated one, turned by
                // CreateValidIdentifier into a valid name for the script language.
                this._myNamespace.Name = CodeSkeletonBuilder.CreateValidIdentifier(template.CodeGenerationOptions.RootNamespace, this._language);
            }
            // Add usings.
            foreach (CodeGenerationOptions.UsingEntry u in template.CodeGenerationOptions.UsingEntries)
            {
                // Entries with an empty or null name are skipped.
                if (!String.IsNullOrEmpty(u.Name))
                {
                    this._myNamespace.Imports.Add(new CodeNamespaceImport(u.Name));
                }
            }
            // Generate main code.
            string mainSkeleton = this.generateSourceCode(cgo);
            // Add template elements.
            using (StringWriter sw = new StringWriter())
            {
                if (template != null)
                {
                    foreach (CodeGenerationOptions.TemplateItem t in template.Items)
                    {
                        // The types are compared exactly, so a subclass of a known item type
                        // matches neither branch and is left out of the output.
                        if (t.GetType() == typeof(CodeGenerationOptions.CommentItem))
                        {
                            CodeCommentStatement item = new CodeCommentStatement((t as CodeGenerationOptions.CommentItem).Comment);
                            using (CodeDomProvider provider = CodeSkeletonBuilder.GetCodeProvider(this._language))
                            {
                                // With no provider for the language, the comment is left out of
                                // the output.
                                if (provider != null)
                                {
                                    provider.GenerateCodeFromStatement(item, sw, cgo);
                                }
                            }
                        }
                        else if (t.GetType() == typeof(CodeGenerationOptions.UnityPlaceholder))
                        {
                            // The generated code appears only where the template has a
                            // placeholder. With items [comment "Header", placeholder], C# output
                            // is a "// Header" line followed by the namespace code.
                            sw.Write(mainSkeleton);
                        }
                    }
                }
                else
                {
                    sw.Write(mainSkeleton);
                }
                return sw.ToString();
            }
        }

        private string generateSourceCode(CodeGeneratorOptions cgo)
        {
            StringBuilder sb = new StringBuilder();

            using (CodeDomProvider provider = CodeSkeletonBuilder.GetCodeProvider(_language))
            {
                if (provider != null)
                {
                    using (StringWriter writer = new StringWriter(sb))
                    {
                        try
                        {
                            provider.GenerateCodeFromNamespace(_myNamespace, writer, cgo);
                        }
                        finally
                        {
                            cgo = null;
                        }
                    }
                }
            }

            return sb.ToString();
        }

        private static CodeGeneratorOptions getOptions()
        {
            // C bracing puts each brace on its own line; GetSourceCode replaces this indent with
            // the template's.
            return new CodeGeneratorOptions
            {
                BlankLinesBetweenMembers = true,
                BracingStyle = "C",
                IndentString = "    "
            };
        }
    }
}
