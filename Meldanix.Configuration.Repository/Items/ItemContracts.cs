/*
 * Declares item-level enums and interfaces. These cover flag sets for status step delete results,
 * document packet template options and status step graphics styles, publish and integration
 * states, item ownership, and contracts for check-box info, scan process scoping, status steps and
 * XML-configured items.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The values combine as flags, so Success | StepContainsItems (1 + 4 = 5) reports success
    /// together with that condition.
    /// </summary>
    [Flags]
    public enum DeleteStatusStepResult
    {
        None = 0,
        Success = 1 << 0,
        StepIsTarget = 1 << 1,
        StepContainsItems = 1 << 2,
    }

    [Flags]
    public enum DocumentPacketTemplateOptions : long
    {
        /// <summary>
        /// Bit 0 is unused, so DisplayClientSelection has the value 2.
        /// </summary>
        DisplayClientSelection = 1L << 1,
    }

    public enum EISGWWebProjectPublishState
    {
        Published = 1,
        Unpublished = 2,
        PartiallyPublished = 3,
        /// <summary>
        /// None is listed last but has value 0, so it is still the default.
        /// </summary>
        None = 0,
    }

    public interface ICheckBoxable
    {
        IEnumerable<CheckBoxInfo> GetCheckBoxInfos();
    }

    public interface IScanProcessScope : IScope, Meldanix.Common.Core.Repository.Items.IRepositoryItem, IComparable<Meldanix.Common.Core.Repository.Items.IRepositoryItem>
    {
        ScanProcess ScanProcess { get; }

        ItemID ScanProcessID { get; }

        bool IsOrphaned();

        Repository Repository { get; }
    }

    public interface IScopedUnder
    {
        Task<RepositoryItem> GetScopedUnderAsync(CancellationToken cancellation = default);
    }

    public interface IStatusStep
    {
        ItemID ID { get; }

        string Name { get; }

        ItemID ScanProcessID { get; }

        IEnumerable<Evaluator> Evaluators { get; }
    }

    public interface IXMLConfigRepositoryItem : Meldanix.Common.Core.Repository.Items.IRepositoryItem, IComparable<Meldanix.Common.Core.Repository.Items.IRepositoryItem>
    {
        long XsdID { get; }

        long ReplyXsdID { get; }

        long RawReplyXsdID { get; }

        long ReplyXsltID { get; }

        long XsltID { get; }

        Task<IEnumerable<RepositoryItem>> GetAllRepositoryItemOfThisType();
    }

    public enum IntegrationStatuses : long
    {
        Unknown = 0,
        Disabled = 1,
        Activated = 2,
        Deactivated = 3,
    }

    public enum RepositoryItemOwnership
    {
        Unknown = 0,
        /// <summary>
        /// None shares value 0 with Unknown, so the two names compare equal.
        /// </summary>
        None = Unknown,
        EIS = 1,
        Notifications = 2,
        ScanProcessDesigner = 3,
        TPS = 4,
        UnityIntegrations = 5,
        UnityScripts = 6,
        Workflow = 7,
        WorkView = 8,
        OnBaseApps = 9,
    }

    /// <summary>
    /// Each bit is a separate style fact, and they combine. For example, ContainsFontInfo | IsBold
    /// is 32 + 64 = 96, and adding IsItalic gives 224.
    /// </summary>
    [Flags]
    public enum StatusStepGfxStyleFlags : long
    {
        ContainsHeaderFillInfo = 1L << 0,
        ContainsFillInfo = 1L << 1,
        ContainsLineInfo = 1L << 2,
        ContainsLineThicknessInfo = 1L << 3,
        ContainsTextColorInfo = 1L << 4,
        ContainsFontInfo = 1L << 5,
        IsBold = 1L << 6,
        IsItalic = 1L << 7,
        IsUnderline = 1L << 8,
        IsStrikethrough = 1L << 9,
        ContainsFontFamilyInfo = 1L << 10,
        ContainsFontSizeInfo = 1L << 11,
        ContainsFontStyleInfo = 1L << 12,
    }
}
