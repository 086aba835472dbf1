/*
 * Describes the database layout of four record classes: orgchart, originalfilename, packetcontents
 * and packetinstance. Each static initTableDef builds an array of column definitions and an array
 * of index definitions, then wraps both in a TableDefinition. That TableDefinition is tied to the
 * class type, a dbspace and the "dranerel" schema. The methods share no state, and every call
 * builds fresh arrays and a fresh definition. Each index picks its columns by position in its own
 * method's column array, so the order of the column entries is part of the layout.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    public sealed partial class orgchart
    {
        /// <summary>
        /// Builds the orgchart layout: four columns keyed on ORGCHARTNUM alone, one index on that
        /// key, and DbSpace.Index for both the table and its index.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Array positions matter here: position 0, ORGCHARTNUM, is the only primary column and
            // the only indexed one. Moving it would change what orgchart1 covers.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.ORGCHARTNUM, DataType.Integer)
                {
                    // Property is plain string text, so the compiler never checks it against the
                    // class. MaxNumKey is nonzero only on this first column; the other three keep
                    // 0.
                    Property = "_orgchartnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 244
                },
                new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer)
                {
                    Property = "_institution",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ORGCHARTNAME, DataType.Char, 60)
                {
                    Property = "_orgchartname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The single index takes columnDefinitions[0], which is ORGCHARTNUM. No IsUnique is
            // set, so it keeps whatever default IndexDefinition has.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                new IndexDefinition("orgchart1", 
                                    new ColumnDefinition[]{ columnDefinitions[0] }, 
                                    DbSpace.Index),
            };
            // The name here must equal TableName, which is derived from the class name, and the
            // catalog is "dranerel".
            return new TableDefinition(tableName: "orgchart", columns: columnDefinitions, indexes: indexDefinitions, dbspace: DbSpace.Index, dataObjectType: typeof(orgchart), schemaName: "dranerel");
        }
    }

    public sealed partial class originalfilename
    {
        /// <summary>
        /// Builds the originalfilename layout: nine columns, four indexes and DbSpace.Blob
        /// throughout.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // ITEMNUM, ITEMPAGENUM and FILETYPENUM all have IsPrimary set, so the key spans three
            // integer columns. The index code below uses positions 0, 3, 4 and 7, which are
            // ITEMNUM, ORIGINALFILEPATH, OFILENAME and STRIPPEDPATH. Inserting a column before
            // position 7 would silently shift those indexes onto other columns.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
                {
                    // Every column in this table keeps MaxNumKey at 0. The other three tables set
                    // a nonzero value on their first column.
                    Property = "_itemnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ITEMPAGENUM, DataType.Integer)
                {
                    Property = "_itempagenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FILETYPENUM, DataType.Integer)
                {
                    Property = "_filetypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ORIGINALFILEPATH, DataType.Char, 255)
                {
                    Property = "_originalfilepath",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OFILENAME, DataType.Char, 255)
                {
                    Property = "_ofilename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Integer)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.CADSCOPENUM, DataType.Integer)
                {
                    Property = "_cadscopenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.STRIPPEDPATH, DataType.Char, 255)
                {
                    Property = "_strippedpath",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // None of these four indexes sets IsUnique. Example: originalfilename4 lists
            // columnDefinitions[7] then [4], so it covers STRIPPEDPATH followed by OFILENAME.
            // Indexes 2 and 3 cover the two 255-character path and name columns one at a time.
            // Index 1 covers only ITEMNUM, one of the three primary columns.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                new IndexDefinition("originalfilename1", 
                                    new ColumnDefinition[]{ columnDefinitions[0] }, 
                                    DbSpace.Blob),
                new IndexDefinition("originalfilename2", 
                                    new ColumnDefinition[]{ columnDefinitions[3] }, 
                                    DbSpace.Blob),
                new IndexDefinition("originalfilename3", 
                                    new ColumnDefinition[]{ columnDefinitions[4] }, 
                                    DbSpace.Blob),
                new IndexDefinition("originalfilename4", 
                                    new ColumnDefinition[]{ columnDefinitions[7], columnDefinitions[4] }, 
                                    DbSpace.Blob),
            };
            // The table uses DbSpace.Blob, matching all four of its indexes.
            return new TableDefinition(tableName: "originalfilename", columns: columnDefinitions, indexes: indexDefinitions, dbspace: DbSpace.Blob, dataObjectType: typeof(originalfilename), schemaName: "dranerel");
        }
    }

    public sealed partial class packetcontents
    {
        /// <summary>
        /// Builds the packetcontents layout: four integer columns keyed on PACKETCONTENTSNUM, with
        /// a single unique index in DbSpace.Index.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only position 0 is primary. KEYKEYTYPE, KEYNUM and PACKETCONTENTSSEQ are plain
            // integers that no index here covers.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.PACKETCONTENTSNUM, DataType.Integer)
                {
                    // This first column carries MaxNumKey 824, while every other column in the
                    // table keeps 0.
                    Property = "_packetcontentsnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 824
                },
                new ColumnDefinition(ColumnNames.KEYKEYTYPE, DataType.Integer)
                {
                    Property = "_keykeytype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.KEYNUM, DataType.Integer)
                {
                    Property = "_keynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.PACKETCONTENTSSEQ, DataType.Integer)
                {
                    Property = "_packetcontentsseq",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The index takes position 0, so it covers the primary column alone.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                new IndexDefinition("packetcontents1", 
                                    new ColumnDefinition[]{ columnDefinitions[0] }, 
                                    DbSpace.Index)
                {
                    // IsUnique is set in only two places in this document, here and on
                    // packetinstance1; every other index leaves it unset.
                    IsUnique = true
                },
            };
            // The table and its index both use DbSpace.Index, as orgchart does, rather than Blob.
            return new TableDefinition(tableName: "packetcontents", columns: columnDefinitions, indexes: indexDefinitions, dbspace: DbSpace.Index, dataObjectType: typeof(packetcontents), schemaName: "dranerel");
        }
    }

    public sealed partial class packetinstance
    {
        /// <summary>
        /// Builds the packetinstance layout: six columns keyed on PACKETINSTANCENUM, two indexes
        /// and DbSpace.Blob.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Position 0 is the only primary column, and position 4, INSTANCEKEY, is the only
            // character column, limited to 40. Both positions are used by the indexes below.
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.PACKETINSTANCENUM, DataType.Integer)
                {
                    // This first column carries MaxNumKey 825, while the other five keep 0.
                    Property = "_packetinstancenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 825
                },
                new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer)
                {
                    Property = "_batchnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer)
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.INSTANCEFLAGS, DataType.Integer)
                {
                    Property = "_instanceflags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.INSTANCEKEY, DataType.Char, 40)
                {
                    Property = "_instancekey",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.INSTANCESTATUS, DataType.Integer)
                {
                    Property = "_instancestatus",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // packetinstance1 covers the primary column and is marked unique. packetinstance2
            // covers INSTANCEKEY and sets no IsUnique, so it keeps the IndexDefinition default.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                new IndexDefinition("packetinstance1", 
                                    new ColumnDefinition[]{ columnDefinitions[0] }, 
                                    DbSpace.Blob)
                {
                    // This unique flag sits only on the index over position 0; the INSTANCEKEY
                    // index has none.
                    IsUnique = true
                },
                new IndexDefinition("packetinstance2", 
                                    new ColumnDefinition[]{ columnDefinitions[4] }, 
                                    DbSpace.Blob),
            };
            // The table uses DbSpace.Blob, matching both of its indexes and the originalfilename
            // table rather than the two Index-space tables.
            return new TableDefinition(tableName: "packetinstance", columns: columnDefinitions, indexes: indexDefinitions, dbspace: DbSpace.Blob, dataObjectType: typeof(packetinstance), schemaName: "dranerel");
        }
    }
}
