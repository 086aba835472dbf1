using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.DocumentComposition.Core.Exceptions;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.DocumentComposition.Core.DependencyResolvers
{
    /// <summary>
    /// Api for resolving a template's dependencies.
    /// </summary>
    public sealed class TemplateDependencyResolver : ITemplateDependencyResolver
    {
        private readonly ConfigModule _configModule;

        private TemplateReferenceNode _root;

        /// <summary>
        /// Gets a <see cref="TemplateFieldList"/> referenced by templateFieldID.
        /// </summary>
        public IDictionary<long, TemplateFieldList> AllTemplateFields { get; } = new Dictionary<long, TemplateFieldList>();

        /// <summary>
        /// Gets a <see cref="FieldClauseList"/> referenced by TemplateFieldID.
        /// </summary>
        public IDictionary<long, FieldClauseList> AllFieldClauses { get; } = new Dictionary<long, FieldClauseList>();

        /// <summary>
        /// Gets a <see cref="Template"/> referenced by templateId.
        /// </summary>
        public IDictionary<long, Template> AllTemplates { get; } = new Dictionary<long, Template>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configModule">The config module.</param>
        public TemplateDependencyResolver(ConfigModule configModule)
        {
            _configModule = configModule;
        }

        /// <summary>
        /// Ensure all dependent fragments and expressions templates are known (e.g. all template references are known).
        /// Dependent fragments and expressions templates could themselves depend on other fragments and expressions templates and so forth.
        /// This method will identify  these templates with a depth first search. In doing so it can detect whether a referenced template
        /// creates an infinite loop, which will flag the root template to not be processed by doc comp until this issue is resolved.
        /// </summary>
        /// <param name="templateId">The Template ID of the template to process.</param>
        public void ResolveDependenciesForTemplate(long templateId)
        {
            // The root is also cached in AllTemplates, so a loop flag on the root is cleared below
            // too.
            var rootTemplate = GetTemplate(templateId);
            _root = new TemplateReferenceNode(rootTemplate);

            BuildTemplateReferenceNodeTreeAndResolveDependencies(rootTemplate, _root, 0);

            // Only reached if the walk finished without throwing, so flags left on templates from
            // an earlier failed run are cleared and saved.
            var infiniteLoopFixed = AllTemplates.Values.Where(t => t.ContainsTemplateReferenceInfiniteLoop);
            foreach (var t in infiniteLoopFixed)
            {
                t.ContainsTemplateReferenceInfiniteLoop = false;
                _configModule.SaveTemplate(t);
            }
        }

        /// <summary>
        /// Lazy loads a fragment or expressions template.
        /// </summary>
        /// <param name="templateId">Template ID of a fragment or expressions template.</param>
        /// <returns>A template, on success.</returns>
        private Template GetTemplate(long templateId)
        {
            if (!AllTemplates.TryGetValue(templateId, out Template template))
            {
                template = _configModule.GetTemplate(templateId);
                // Add will not overwrite, which is safe because it is reached only after
                // TryGetValue misses.
                AllTemplates.Add(templateId, template);
            }
            return template;
        }

        /// <summary>
        /// Lazy loads all the fields of the given template.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <returns>A collection of fields, on success.</returns>
        private TemplateFieldList GetTemplateFieldsForTemplate(Template template)
        {
            if (!AllTemplateFields.TryGetValue(template.ID, out TemplateFieldList fields))
            {
                fields = _configModule.GetTemplateFields(template);
                AllTemplateFields[template.ID] = fields;
            }
            return fields;
        }

        /// <summary>
        /// Lazy loads all the clauses for the given field.
        /// </summary>
        /// <param name="templateField">The template field defining conditions, else null.</param>
        /// <returns>A collection of field clauses, on success.</returns>
        private FieldClauseList GetFieldClausesForTemplateField(TemplateField templateField)
        {
            if (!AllFieldClauses.TryGetValue(templateField.ID, out FieldClauseList fieldClauses))
            {
                fieldClauses = _configModule.GetClauses(templateField.ID);
                AllFieldClauses[templateField.ID] = fieldClauses;
            }
            return fieldClauses;
        }

        /// <summary>
        /// Builds a TemplateReferenceNode tree and resolves dependencies.  Uses a recursive depth first search (DFS) algorithm
        /// to discover the dependency chain.  As well this method will perform the correct bookkeeping while doing so to
        /// determine whether an infinite loop has occurred. An infinite loop scenario is described as two templates, A, B where
        /// A references B and B references A. This method will detect this condition and throw an exception.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="currentTemplateNode">The template node currently being visited during the depth first search.</param>
        /// <param name="level">The depth of the current node, used to indent the log output.</param>
        /// <exception cref="TemplateReferenceInfiniteLoopException">
        /// Only thrown in the context of resolving dependencies and when an infinite loop has been detected.
        /// </exception>
        private void BuildTemplateReferenceNodeTreeAndResolveDependencies(Template template, TemplateReferenceNode currentTemplateNode, int level)
        {
            Logger.ILogger.LogWithProfile(LogLevel.Trace, "Document Composition", string.Format("{0}|-- {1}", string.Join(string.Empty, Enumerable.Repeat("\t", level)), currentTemplateNode.Id));


            var templateFields = GetTemplateFieldsForTemplate(template);

            // Scoped per template, so a template referenced from two fields of the same template
            // is walked once; the same template under different parents is still walked again.
            var templateIdsChecked = new List<long>();
            foreach (var field in templateFields)
            {
                // Search template fields for all referenced fragments of any kind.
                // As well, search for those fields that define conditions, within those
                // fields search for any clauses that define result templates.
                // It is important to note the use of the variable templateIdsChecked as
                // their might be overlap between the set of references defined at the
                // template and field levels.
                var referencedTemplates = new List<Template>();
                var foundAsFragment = false;
                var foundAsCondition = false;

                // The fragment branch wins; when it applies, a field's clauses are not examined.
                if (field.IsFragment && field.FragmentID > 0 && !templateIdsChecked.Contains(field.FragmentID))
                {
                    templateIdsChecked.Add(field.FragmentID);
                    referencedTemplates.Add(GetTemplate(field.FragmentID));
                    foundAsFragment = true;
                }
                else if (field.HasConditions)
                {
                    foreach (var cl in GetFieldClausesForTemplateField(field))
                    {
                        if (cl.ActionType == ActionType.Template && !templateIdsChecked.Contains(cl.Valtemplatenum))
                        {
                            templateIdsChecked.Add(cl.Valtemplatenum);
                            // If several clauses name new templates, each is marked checked and
                            // each one is kept and walked.
                            referencedTemplates.Add(GetTemplate(cl.Valtemplatenum));
                            foundAsCondition = true;
                        }
                    }
                }

                foreach (var referencedTemplate in referencedTemplates)
                if ((foundAsFragment || foundAsCondition) && referencedTemplate != null)
                {
                    var referencedTrn = new TemplateReferenceNode(referencedTemplate, field);

                    // A template field referencing its own template as a fragment
                    // (or indirectly through a clause) is a special case that we need to verify.
                    // If this does in fact occur we will skip it and not treat it as an actual infinite loop.
                    if (referencedTrn.Id == currentTemplateNode.Id)
                        continue;

                    referencedTrn.Parent = currentTemplateNode;
                    currentTemplateNode.Children.Add(referencedTrn);

                    // The check must come before the recursive call, otherwise a cycle would
                    // recurse without end.
                    CheckForTemplateReferenceInfiniteLoop(referencedTrn);

                    BuildTemplateReferenceNodeTreeAndResolveDependencies(referencedTemplate, referencedTrn, level + 1);
                }
            }
        }

        /// <summary>
        /// Traverses a given Template Reference Node towards the root checking if the root and the given node reference each other.
        /// </summary>
        /// <param name="templateNode">The node whose ancestors are checked.</param>
        private void CheckForTemplateReferenceInfiniteLoop(TemplateReferenceNode templateNode)
        {
            var containsInfiniteRecursion = new List<TemplateReferenceNode> { templateNode };
            var parent = templateNode.Parent;

            while (parent != null)
            {
                containsInfiniteRecursion.Add(parent);
                // Matching is by template ID, so a cycle such as A to B to A is found on reaching
                // the earlier A. The collected list holds the new node, each ancestor in between,
                // and the matching ancestor.
                if (parent.Id == templateNode.Id)
                {
                    foreach (var trn in containsInfiniteRecursion.Select(trn => trn.TemplateReference))
                    {
                        trn.ContainsTemplateReferenceInfiniteLoop = true;
                        // Flags are saved before the throw so they persist, and
                        // ResolveDependenciesForTemplate never reaches its clearing step.
                        _configModule.SaveTemplate(trn);
                    }

                    throw new TemplateReferenceInfiniteLoopException(containsInfiniteRecursion);
                }

                parent = parent.Parent;
            }
        }
    }
}
