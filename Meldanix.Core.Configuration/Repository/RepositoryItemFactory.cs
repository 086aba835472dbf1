/*
 * Scans the executing assembly once for subclasses of RepositoryItemBase and builds two tables
 * from their attributes: item type to handler, and item type plus command to handler. Each public
 * lookup first calls EnsureInitialized, which fills both tables under a lock on the first call and
 * returns at once afterwards. Handlers come from RepositoryItemAttribute, one instance per
 * attribute. Types without that attribute are registered from RepositoryCommandAttribute alone.
 * The tables are built in locals and published only when complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Configuration.Repository;

static internal class RepositoryItemFactory
{
    /// <summary>
    /// Null until EnsureInitialized finishes; a non-null value signals that both maps are ready.
    /// </summary>
    private static Dictionary<RepositoryItemType, RepositoryItemBase> _itemType2RepositoryItemHandler;
    /// <summary>
    /// The outer key is the item type named by a command attribute and the inner key is the
    /// command; a missing outer key means that item type has no commands.
    /// </summary>
    private static Dictionary<RepositoryItemType, Dictionary<RepositoryCommandType, RepositoryItemBase>> _itemType2CommandHandlerMap;



    public static IEnumerable<RepositoryItemBase> GetAllItemTypeHandlers()
    {
        EnsureInitialized();
        return _itemType2RepositoryItemHandler.Values;
    }

    public static bool TryGetRepositoryItemHandler(RepositoryItemType itemType, out RepositoryItemBase handler)
    {
        EnsureInitialized();
        return _itemType2RepositoryItemHandler.TryGetValue(itemType, out handler);
    }

    /// <summary>
    /// An unknown item type, or a known item type without the command, both return false with a
    /// null handler.
    /// </summary>
    public static bool TryGetCommandHandler(RepositoryItemType commandRepositoryItemType, RepositoryCommandType command, out RepositoryItemBase handler)
    {
        EnsureInitialized();

        Dictionary<RepositoryCommandType, RepositoryItemBase> map;
        if (_itemType2CommandHandlerMap.TryGetValue(commandRepositoryItemType, out map))
        {
            return map.TryGetValue(command, out handler);
        }

        handler = null;
        return false;
    }


    #region Private static methods


    private static void EnsureInitialized()
    {
        if (_itemType2RepositoryItemHandler != null) return;

        lock (_slock)
        {
            // Checked again inside the lock because another thread may have finished the build
            // while this one waited.
            if (_itemType2RepositoryItemHandler != null) return;

            var itemType2RepositoryItemHandler = new Dictionary<RepositoryItemType, RepositoryItemBase>();
            var itemType2CommandHandlerMap = new Dictionary<RepositoryItemType, Dictionary<RepositoryCommandType, RepositoryItemBase>>();

            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!type.IsSubclassOf(typeof(RepositoryItemBase))) continue;

                var typeItemAttributes = type.GetCustomAttributes(typeof(RepositoryItemAttribute), true).Cast<RepositoryItemAttribute>();
                bool commandsRegistered = false;
                foreach (RepositoryItemAttribute repositoryItemAttribute in typeItemAttributes)
                {
                    RepositoryItemBase instanceOfType;

                    if (repositoryItemAttribute is GenericRepositoryItemAttribute genericRepositoryItemAttribute)
                    {
                        // For generic handler types, the open type is closed over the attribute's
                        // DataObjectType, and the attribute itself goes to the constructor.
                        instanceOfType = (RepositoryItemBase)Activator.CreateInstance(type.MakeGenericType(genericRepositoryItemAttribute.DataObjectType), genericRepositoryItemAttribute);
                    }
                    else
                    {
                        instanceOfType = (RepositoryItemBase)Activator.CreateInstance(type, repositoryItemAttribute);
                    }

                    // Add throws if two attributes claim the same item type, which aborts the
                    // build and leaves both fields null.
                    itemType2RepositoryItemHandler.Add(repositoryItemAttribute.ItemType, instanceOfType);

                    // Command attributes attach only to the instance made for the first item
                    // attribute: a type with item attributes A and B and a Save command routes
                    // Save to the A instance, never to B.
                    var repositoryCommandAttributes = commandsRegistered
                        ? Enumerable.Empty<RepositoryCommandAttribute>()
                        : type.GetCustomAttributes(typeof(RepositoryCommandAttribute), false).Cast<RepositoryCommandAttribute>();
                    commandsRegistered = true;
                    foreach (RepositoryCommandAttribute repositoryCommandAttribute in repositoryCommandAttributes)
                    {
                        if (!itemType2CommandHandlerMap.TryGetValue(repositoryCommandAttribute.RepositoryItemType,
                                                                    out Dictionary<RepositoryCommandType, RepositoryItemBase> commandMap))
                        {
                            commandMap = new Dictionary<RepositoryCommandType, RepositoryItemBase>();
                            itemType2CommandHandlerMap.Add(repositoryCommandAttribute.RepositoryItemType, commandMap);
                        }

                        // Add throws on a second handler for the same item type and command pair.
                        commandMap.Add(repositoryCommandAttribute.Command, instanceOfType);
                    }
                }

                // Types that already registered item handlers are finished; the rest go on only if
                // they carry command attributes.
                if (typeItemAttributes.Count() != 0) continue;

                var typeCommandAttributes = type.GetCustomAttributes(typeof(RepositoryCommandAttribute), false).Cast<RepositoryCommandAttribute>();
                if (!typeCommandAttributes.Any()) continue;

                // Command-only handlers need a parameterless constructor, and one instance serves
                // all of their commands.
                var instance = (RepositoryItemBase)Activator.CreateInstance(type);
                foreach (RepositoryCommandAttribute typeCommandAttribute in typeCommandAttributes)
                {
                    if (!itemType2CommandHandlerMap.TryGetValue(typeCommandAttribute.RepositoryItemType,
                                                                out Dictionary<RepositoryCommandType, RepositoryItemBase> commandMap))
                    {
                        commandMap = new Dictionary<RepositoryCommandType, RepositoryItemBase>();
                        itemType2CommandHandlerMap.Add(typeCommandAttribute.RepositoryItemType, commandMap);
                    }

                    commandMap.Add(typeCommandAttribute.Command, instance);
                }
            }

            // Published last so no reader sees a partially filled map; the handler map is assigned
            // last, so a reader passing the fast-path check finds the command map set.
            _itemType2CommandHandlerMap = itemType2CommandHandlerMap;
            _itemType2RepositoryItemHandler = itemType2RepositoryItemHandler;

        }
    }


    #endregion
    #region Private static fields

    /// <summary>
    /// Guards the one-time build in EnsureInitialized.
    /// </summary>
    static private object _slock = new object();

    #endregion
}
