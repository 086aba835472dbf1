/*
 * Wraps an rmglobalstyles data object as a repository item holding a global style's type and value
 * string. CreateAsync allocates an ID, builds the record, obtains the item from
 * RepositoryItemFactory, marks it created, registers it and queues a create command, while
 * DeleteAsync removes it and queues a delete command. Changing StyleValue on an existing item
 * raises a modification that queues an update command. The style type is fixed at creation because
 * it has no setter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
  [RepositoryItem(RepositoryItemType.GlobalStyle)]
  public class WVGlobalStyle : RepositoryItem<rmglobalstyles>
  {
    /// <summary>
    /// Passing null for the name column and only ID accessors means this item has no name column.
    /// </summary>
    [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
    public WVGlobalStyle(
      Repository repository,
      RepositoryItemType itemType,
      RepositoryItemData itemData)
      : base(repository, itemType, itemData, rmglobalstyles.Columns.GLOBALSTYLEID, null,
             fnGetID,
             fnSetID)
    {
    }
    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {
      public static readonly PropertyChangedEventArgs StyleValue =
        PropertyHelper.CreateEventArg<WVGlobalStyle, string>(o => o.StyleValue);
      public static readonly PropertyChangedEventArgs StyleType =
        PropertyHelper.CreateEventArg<WVGlobalStyle, GlobalStyleType>(o => o.StyleType);
    }

    #region Properties

    public string StyleValue
    {
      get { return dataObject.rmstylevalue; }
      set
      {
        // The old value is read through the StyleValue getter and compared with the current
        // culture's rules.
        SetDataObjectProperty(StyleValue,
                              value,
                              StringComparison.CurrentCulture,
                              v => dataObject.rmstylevalue = v,
                              BindingEventArgs.StyleValue);
      }
    }

    public GlobalStyleType StyleType
    {
      // The stored long is cast to GlobalStyleType, and any value written at creation is returned
      // as is.
      get { return (GlobalStyleType)dataObject.rmstyletype; }
    }
    #endregion Properties

    #region Create Repository Item

    public static async Task<WVGlobalStyle> CreateAsync([NotNull] Repository repository,
      GlobalStyleType styleType,
      string styleValue,
      CancellationToken cancellation = default(CancellationToken))
    {
      var dbObject = new rmglobalstyles
      {
        globalstyleid = repository.AllocateNewID(RepositoryItemType.GlobalStyle),
        rmstyletype = (long)styleType,
        rmstylevalue = styleValue
      };

      var itemData = new RepositoryItemData();
      itemData.AddDataObject(dbObject);

      // Each await here uses ConfigureAwait(false), so the continuations do not return to the
      // caller's synchronization context.
      WVGlobalStyle globalStyle = await RepositoryItemFactory
        .CreateAsync<WVGlobalStyle>(repository,
                                                                             RepositoryItemType.GlobalStyle,
                                                                             itemData, cancellation)
        .ConfigureAwait(false);

      // Order matters: the item is marked created, then registered with the repository, then its
      // create command is queued.
      globalStyle.OnCreated();
      await repository.AddRepositoryItemAsync(globalStyle).ConfigureAwait(false);
      await globalStyle.AddCreateItemRepositoryCommandAsync().ConfigureAwait(false);

      return globalStyle;
    }
    #endregion Create Repository Item

    #region Get Repository Item

    public static Task<WVGlobalStyle> GetGlobalStyleAsync([NotNull] Repository repository,
                                                          [NotNull] ItemID itemID,
                                                          CancellationToken cancellation = default(CancellationToken))
    {
      // Returns the repository's lookup task directly instead of awaiting it.
      return repository.TryGetRepositoryItemAsync<WVGlobalStyle>(itemID, cancellation);
    }

    #endregion Get Repository Item

    #region Delete Repository Item

    public static async Task DeleteAsync([NotNull] WVGlobalStyle globalStyle, CancellationToken cancellation = default(CancellationToken))
    {
      // The item leaves the repository before its delete command is queued.
      await globalStyle.Repository.RemoveRepositoryItemAsync(globalStyle);
      await globalStyle.AddDeleteItemRepositoryCommandAsync();
    }
    #endregion

    #region Utility functions

    /// <summary>
    /// Every change to an existing style queues an update command, whatever its type or property.
    /// </summary>
    protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, String propertyName, CancellationToken cancellation)
    {
      return AddUpdateItemRepositoryCommandAsync();
    }

    /// <summary>
    /// Accessors handed to the base constructor so it can read and write the globalstyleid column.
    /// </summary>
    private static readonly Func<rmglobalstyles, long> fnGetID = o => o.globalstyleid;
    private static readonly Action<rmglobalstyles, Int64> fnSetID = (o, v) => o.globalstyleid = v;
    #endregion Utility functions
  }
}
