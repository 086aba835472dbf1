/*
 * Maps a row of the LINQ to SQL table lcstate to a typed entity whose primary key is statenum.
 * Each mapped property reads and writes through the base class's GetValue and SetValue, using a
 * string key equal to its own name. That name is also the column name, because no Column attribute
 * here sets Name except the one on Timestamp. The Category attributes group every field under one
 * heading in property-grid views. The rowversion Timestamp column gives LINQ to SQL its optimistic
 * concurrency check.
 */
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data.Obsolete;

namespace Meldanix.Disconnected.Core.Data
{
    /// <summary>
    /// The table name lcstate differs from the class name, so queries and any schema created from
    /// this mapping use lcstate.
    /// </summary>
    [Table(Name = "lcstate")]
    public sealed class QueueDataObject : GenericDisconnectedObject<QueueDataObject>
    {
        /// <summary>
        /// LINQ to SQL needs a public parameterless constructor to create entities when it
        /// materializes query results; this one adds nothing beyond the base constructor.
        /// </summary>
        public QueueDataObject()
        {
            
        }

        /// <summary>
        /// As the primary key, this value identifies the row in updates and deletes and fixes the
        /// entity's identity, so LINQ to SQL rejects changing it on an attached entity.
        /// </summary>
        [Column(IsPrimaryKey = true)]
        [Category("Queue Information")]
        public long statenum
        {
            get
            {
                return GetValue<long>("statenum");
            }
            set
            {
                SetValue("statenum", value);
            }
        }

        /// <summary>
        /// String columns set no CanBeNull, so LINQ to SQL treats them as nullable.
        /// </summary>
        [Column]
        [Category("Queue Information")]
        public string statename
        {
            get
            {
                return GetValue<string>("statename");
            }
            set
            {
                SetValue("statename", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public string statedesc
        {
            get
            {
                return GetValue<string>("statedesc");
            }
            set
            {
                SetValue("statedesc", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public string statehelp
        {
            get
            {
                return GetValue<string>("statehelp");
            }
            set
            {
                SetValue("statehelp", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long validactionflags
        {
            get
            {
                return GetValue<long>("validactionflags");
            }
            set
            {
                SetValue("validactionflags", value);
            }
        }

        /// <summary>
        /// Resolve marks this value as referring to a DocumentDataObject; no extra resolution
        /// parameters are given, so the attribute's ExtraResolutionParameters list is empty.
        /// </summary>
        [Column]
        [Category("Queue Information")]
        [Resolve(typeof(DocumentDataObject))]
        public long bitmapnum
        {
            get
            {
                return GetValue<long>("bitmapnum");
            }
            set
            {
                SetValue("bitmapnum", value);
            }
        }

        /// <summary>
        /// Unlike the plain columns, this one has an explicit DbType, so a database created from
        /// this mapping makes it non-nullable with default 0; it has no Resolve attribute, so it is
        /// not marked as a DocumentDataObject reference the way bitmapnum is.
        /// </summary>
        [Column(DbType = "bigint not null default '0'")]
        [Category("Queue Information")]
        public long Remotebitmapnum
        {
            get
            {
                return GetValue<long>("Remotebitmapnum");
            }
            set
            {
                SetValue("Remotebitmapnum", value);
            }
        }

        /// <summary>
        /// Like bitmapnum, this value is resolved against DocumentDataObject.
        /// </summary>
        [Column]
        [Category("Queue Information")]
        [Resolve(typeof(DocumentDataObject))]
        public long iconnum
        {
            get
            {
                return GetValue<long>("iconnum");
            }
            set
            {
                SetValue("iconnum", value);
            }
        }

        /// <summary>
        /// Has the same column definition as Remotebitmapnum and likewise carries no Resolve
        /// attribute.
        /// </summary>
        [Column(DbType = "bigint not null default '0'")]
        [Category("Queue Information")]
        public long Remoteiconnum
        {
            get
            {
                return GetValue<long>("Remoteiconnum");
            }
            set
            {
                SetValue("Remoteiconnum", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long queuetype
        {
            get
            {
                return GetValue<long>("queuetype");
            }
            set
            {
                SetValue("queuetype", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long defsystemwork
        {
            get
            {
                return GetValue<long>("defsystemwork");
            }
            set
            {
                SetValue("defsystemwork", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long defuserwork
        {
            get
            {
                return GetValue<long>("defuserwork");
            }
            set
            {
                SetValue("defuserwork", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long scope
        {
            get
            {
                return GetValue<long>("scope");
            }
            set
            {
                SetValue("scope", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long flags
        {
            get
            {
                return GetValue<long>("flags");
            }
            set
            {
                SetValue("flags", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long foldertypenum
        {
            get
            {
                return GetValue<long>("foldertypenum");
            }
            set
            {
                SetValue("foldertypenum", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long templatenum
        {
            get
            {
                return GetValue<long>("templatenum");
            }
            set
            {
                SetValue("templatenum", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long docseltasklistnum
        {
            get
            {
                return GetValue<long>("docseltasklistnum");
            }
            set
            {
                SetValue("docseltasklistnum", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long cqnum
        {
            get
            {
                return GetValue<long>("cqnum");
            }
            set
            {
                SetValue("cqnum", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long loadbalancingwork
        {
            get
            {
                return GetValue<long>("loadbalancingwork");
            }
            set
            {
                SetValue("loadbalancingwork", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long obrefresh
        {
            get
            {
                return GetValue<long>("obrefresh");
            }
            set
            {
                SetValue("obrefresh", value);
            }
        }


        [Column]
        [Category("Queue Information")]
        public long requiredrole
        {
            get
            {
                return GetValue<long>("requiredrole");
            }
            set
            {
                SetValue("requiredrole", value);
            }
        }


        [Column]
        [Category("Queue Information")]
        public long flags2
        {
            get
            {
                return GetValue<long>("flags2");
            }
            set
            {
                SetValue("flags2", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public long keynum
        {
            get
            {
                return GetValue<long>("keynum");
            }
            set
            {
                SetValue("keynum", value);
            }
        }

        [Column]
        [Category("Queue Information")]
        public string wftimerservername
        {
            get
            {
                return GetValue<string>("wftimerservername");
            }
            set
            {
                SetValue("wftimerservername", value);
            }
        }

        /// <summary>
        /// IsDbGenerated and IsVersion let the database assign this row version. UpdateCheck.Always
        /// puts it in the WHERE clause of updates and deletes, so if the row changed since loading,
        /// SubmitChanges raises a ChangeConflictException. AutoSync.Always reads the new value back
        /// after each insert and update, and Browsable(false) hides it from property grids.
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always), Browsable(false)]
        protected override Binary Timestamp
        {
            get
            {
                // The version stamp goes through the dedicated base methods GetTimestamp and
                // SetTimestamp instead of the string-keyed GetValue and SetValue.
                return GetTimestamp();
            }
            set
            {
                // After inserts and updates, AutoSync writes the database-assigned value back
                // through this setter.
                SetTimestamp(value);
            }
        }
    }
}
