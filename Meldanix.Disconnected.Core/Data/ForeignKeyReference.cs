namespace Meldanix.Disconnected.Core.Data
{
    /// <summary>
    /// One foreign key constraint as the schema views list it: the constraint, the referencing
    /// table and column, and the referenced table and column. DataContextHelper drops these
    /// before it rebuilds a table's primary key and adds them again afterwards.
    /// </summary>
    internal sealed class ForeignKeyReference
    {
        public string ConstraintName { get; set; }

        public string ForeignKeyTableName { get; set; }

        public string ForeignKeyColumn { get; set; }

        public string PrimaryKeyTableName { get; set; }

        public string PrimaryKeyColumn { get; set; }
    }
}
