/*
 * Keeps one named counter row per key space and uses it to hand out new local IDs, saving each
 * change at once. TakeNextID returns the current value and advances it. Update rebuilds the
 * counter for every mapped table whose row type implements IWithLocalID, and also the
 * multi-instance keyword record counter. CalculateMaxID keeps each counter from falling below an
 * ID already in use. All of this runs under one static lock shared by every instance.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq.Mapping;
using System.Reflection;
using System.ComponentModel;
using System.Data.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Common;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core {
  [Table]
  public class MaxKeyTable {
    private static readonly object _syncLock = new object();

    private long _maxKey;

    public MaxKeyTable() { }

    /// <summary>
    /// A new counter starts at 255 unless another initial value is given.
    /// </summary>
    internal MaxKeyTable(string name, int initialMaxKey = 255) {
      Name = name;
      MaxKey = initialMaxKey;
    }

    [Column(IsPrimaryKey = true), Category("MaxKey Information"), Browsable(true)]
    internal string Name { get; private set; }

    [Column, Category("MaxKey Information"), Browsable(true)]
    internal long MaxKey { get { return _maxKey; } private set { _maxKey = value; } }

    [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always), Browsable(false)]
    private System.Data.Linq.Binary Timestamp { get; set; }

    internal long TakeNextID() {
      lock (_syncLock) {
        // Returns the value before incrementing: a stored MaxKey of 255 hands out 255 and leaves
        // 256 saved.
        long retVal = MaxKey;
        MaxKey++;
        OnBaseDataContext.Current.PersistUnchanged(this);
        OnBaseDataContext.Current.SubmitChanges();

        return retVal;
      }
    }

    /// <summary>
    /// Resolved once by name and then closed over each row type inside Update.
    /// </summary>
    private static MethodInfo _calculateMethodInfo = typeof(MaxKeyTable).GetMethod("CalculateMaxID", BindingFlags.Static | BindingFlags.NonPublic);

    internal static void Update() {
      lock (_syncLock) {
        var classesWithLocalID = OnBaseDataContext.Current.Mapping.GetTables().Where(
          mt => mt.RowType.Type.GetInterfaces().Contains(typeof(IWithLocalID))).Select(mt => mt.RowType.Type);

        foreach (var typeToProcess in classesWithLocalID) {
          try {
            MethodInfo temp = _calculateMethodInfo.MakeGenericMethod(typeToProcess);
            long currentMaxKey = (long)temp.Invoke(null, new object[] { });
            // The counter row is keyed by the row type's simple class name.
            OnBaseDataContext.Current.PersistUnchanged(new MaxKeyTable() { Name = typeToProcess.Name, MaxKey = currentMaxKey });
          }
          catch (TargetInvocationException) {
            // This is because these tables might not exist.  Ignore this.
          }
        }

        // One past the highest KeywordRecordID; with no keyword rows the nullable Max gives null,
        // so the counter becomes 1.
        long mirKeyMax = OnBaseDataContext.Current.DocumentKeywords.Max(dk => (long?)dk.KeywordRecordID) ?? 0;
        OnBaseDataContext.Current.PersistUnchanged(new MaxKeyTable() { Name = MaxKeys.MultiInstanceKeywordRecordID, MaxKey = mirKeyMax + 1 });
        OnBaseDataContext.Current.SubmitChanges();
      }
    }

    internal static long CalculateMaxID<T>() where T : class, IWithLocalID {
      Table<MaxKeyTable> maxKeyTable = OnBaseDataContext.Current.MaxKeys;
      // A missing counter row counts as 0.
      long currentMaxKey = maxKeyTable.Where(x => x.Name.Equals(typeof(T).Name)).Select(x => x.MaxKey).AsEnumerable().DefaultIfEmpty(0).First();
      long newMaxKey = OnBaseDataContext.Current.GetTable<T>().Select(x => x.LocalID).AsEnumerable().DefaultIfEmpty(0).Max() + 1;
      // Takes the larger of the stored counter and one past the highest LocalID. Stored 10 with a
      // highest ID of 20 gives 21; stored 30 with a highest ID of 20 keeps 30; an empty table with
      // no counter gives 1.
      return Math.Max(currentMaxKey, newMaxKey);
    }

    public override string ToString() {
      return Name + "[" + MaxKey.ToString() + "]";
    }
  }
}
