/*
 * Creates TextFormatter instances that share the injected text formatter facade and workflow
 * options. Each adds the caller's session plus whatever context the chosen overload takes. Every
 * overload checks session with VerifyArgumentNotNull. The other context arguments go through
 * DoNotVerify, except workItem in the overload that takes formatForHTML.
 */
using Meldanix.Keywords;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.Options;

namespace Meldanix.Workflow.Core.Providers
{
  [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(ITextFormatterProvider))]
  internal class TextFormatterProvider : Meldanix.Workflow.Providers.ITextFormatterProvider
  {
    private readonly ITextFormatterFacade _textFormatterFacade;
    private readonly IOptions<WorkflowOptions> _workflowOptions;

    public TextFormatterProvider(
      ITextFormatterFacade textFormatterFacade,
      IOptions<WorkflowOptions> workflowOptions)
    {
      Guard.VerifyArgumentNotNull(textFormatterFacade, nameof(textFormatterFacade));
      Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));
      this._textFormatterFacade = textFormatterFacade;
      this._workflowOptions = workflowOptions;
    }

    /// <summary>
    /// Builds a formatter from an explicit keyword list instead of a work item; the list is checked
    /// together with the session.
    /// </summary>
    public ITextFormatter Create(Meldanix.ISession session, Meldanix.ICoreObjectList<IKeyword> keywordList)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(keywordList, nameof(keywordList));
      return (ITextFormatter) new TextFormatter(this._textFormatterFacade, this._workflowOptions, session, keywordList);
    }

    public ITextFormatter Create(Meldanix.ISession session, IWorkItem workItem)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      // workItem is passed on without a null check here, unlike in the overload that takes
      // formatForHTML.
      Guard.DoNotVerify(workItem);
      return (ITextFormatter) new TextFormatter(this._textFormatterFacade, this._workflowOptions, session, workItem);
    }

    public ITextFormatter Create(
      Meldanix.ISession session,
      IWorkItem workItem,
      ILifeCycle lifeCycle,
      IQueue queue,
      IPropertyBag propertyBag)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.DoNotVerify(workItem);
      Guard.DoNotVerify(lifeCycle);
      Guard.DoNotVerify(queue);
      Guard.DoNotVerify(propertyBag);
      return (ITextFormatter) new TextFormatter(this._textFormatterFacade, this._workflowOptions, session, workItem, lifeCycle, queue, propertyBag);
    }

    public ITextFormatter Create(
      Meldanix.ISession session,
      IWorkItem workItem,
      ILifeCycle lifeCycle,
      IQueue queue,
      IPropertyBag propertyBag,
      bool formatForHTML)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      // This is the only overload that checks workItem; lifeCycle, queue and propertyBag still
      // pass through unchecked.
      Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
      Guard.DoNotVerify(lifeCycle);
      Guard.DoNotVerify(queue);
      Guard.DoNotVerify(propertyBag);
      return (ITextFormatter) new TextFormatter(this._textFormatterFacade, this._workflowOptions, session, workItem, lifeCycle, queue, propertyBag, formatForHTML);
    }
  }
}
