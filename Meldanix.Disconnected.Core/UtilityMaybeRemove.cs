using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Signature;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Logging.Legacy;
using Meldanix.Data.Legacy;
using Meldanix.Data;
using Meldanix.Common.Workflow;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Signatures;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Meldanix.Workflow;
using Meldanix.Common.Diagnostics;

namespace Meldanix.Disconnected.Core
{
    public static class UtilityMaybeRemove
    {
        /// <summary>
        /// A null assembly or null predicate gives an empty list instead of an exception.
        /// </summary>
        private static IEnumerable<Type> getTypes(Assembly asm, Func<Type, bool> match)
        {
            if (asm == null)
            {
                return new List<Type>();
            }

            if (match == null)
            {
                return new List<Type>();
            }

            // GetTypes runs here, but the predicate runs only when the caller enumerates the
            // result.
            return new List<Type>(asm.GetTypes()).Where(match);
        }

        internal static IEnumerable<Type> getDisconnectedTypes()
        {
            Type iType = typeof(DisconnectedObject);

            try
            {
                // Keeps every type assignable to DisconnectedObject in the executing assembly,
                // except DisconnectedObject itself.
                return getTypes(Assembly.GetExecutingAssembly(), (t) =>
                        (iType).IsAssignableFrom(t) && t != iType);
            }
            catch (System.ArgumentNullException)
            {
                // dont catch the various security exceptions because for now to run this there needs to be some impersonation 
                // happening before-hand
                return new List<Type>();
            }
        }

        internal static ReadOnlyCollection<Type> GetDisconnectedTypes()
        {
            // ToList enumerates the types once, so the collection is a fixed snapshot.
            return new ReadOnlyCollection<Type>(getDisconnectedTypes().ToList());
        }

        internal static T Find<T>(this List<T> list, long id)
          where T : IWithLocalID
        {
            // Returns the first item with a matching LocalID, or default(T) if none matches.
            return list.Find(delegate(T t) { return t.LocalID == id; });
        }

        internal static bool IsAllRevisions(this NoteTypeDataObject noteType)
        {
            return Meldanix.Common.OnBaseUtility.IsFlagSet(noteType.DisplayFlags, NoteTypeDisplayFlag.AllRevisions);
        }

        internal static bool IsEForm(this DocumentPageDataObject page)
        {
            // Either of the two Unicode e-form renditions counts as an e-form page.
            return (page.RenditionID == OnBaseFileType.eDataEFormUnicode || page.RenditionID == OnBaseFileType.eDataEFormUnicodeNoHidden);
        }

        internal static Int64 ConvertStringLengthToDatabaseStringLength(Int64 length)
        {
            //FormsComposer shows a database view where its linked to a fields namesd storedocument key word. For each keyword, a SUM(df.DataValue)
            // is called. However, the database does not store the actualy string unicode chracters. It really stores the bytes of the string.
            // the max of the a bye string is 8,000 bytes. 8,000 / 4 bytes per unicode character = 2000. However this does not truly work out.
            // after more experimentation, we found there is a linear line of 1.5 X String.Length + some number.
            //This just scaled that line a little.
            double padding = 16;

            // Worked example: length 100 gives ceil(100 / 16) = 7 blocks, 7 * 16 = 112, and 1.5 *
            // 112 = 168. The result is always a multiple of 24, and a length of 0 gives 0.
            Int64 powerOf16Length = (Int64)Math.Ceiling((double)length / padding); 
            powerOf16Length = (Int64)Math.Ceiling((double)1.50 * (padding * (double)powerOf16Length));
            return powerOf16Length;
        }


    }
}
