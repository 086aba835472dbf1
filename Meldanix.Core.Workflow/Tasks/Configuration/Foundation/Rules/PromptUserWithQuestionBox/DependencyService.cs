/*
 * Derives the dependencies and property names of the question-box rule from tokens in its question
 * text. Both methods read "QuestionText" and hand it to the base-class token parsers. When the key
 * is absent, they return empty sequences.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;

using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PromptUserWithQuestionBox
{
  internal class DependencyService : DependencyServiceBase
  {
    public DependencyService(ConfigurationModule module) 
      : base(module)
    {
    }

    public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
    {
      string questionText;
      if (configuration.TryGetValue("QuestionText", out questionText))
      {
        // The repository and cancellation token are not used here; dependencies come only from the
        // tokens in the text.
        return Task.FromResult<IEnumerable<ItemID>>(GetDependenciesFromTokens(questionText));
      }

      return Task.FromResult(Enumerable.Empty<ItemID>());
    }

    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
      string questionText;
      if (configuration.TryGetValue("QuestionText", out questionText))
      {
        // Property names referenced by tokens in the question text are the only property
        // dependencies the rule reports.
        return GetPropertyNamesFromTokens(questionText);
      }

      return Enumerable.Empty<string>();
    }
  }
}
