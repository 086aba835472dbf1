/*
 * Wraps a notification bar item row as a read-write object, with each property reading from and
 * writing to one field of the wrapped DataObject. The parameterless constructor creates a new
 * empty row and chains to the row-taking constructor, so a fresh item starts with whatever values
 * that new row holds. Setters store any value given, without validation in this class.
 */
using Schema = FenteLor;
using System;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Represents a report notification bar item inside of ReportManager.
    /// </summary>
    public class NotificationBarItem : BasicDataObjectContainer<Schema.rmnotificationbaritem>, INotificationBarItem
    {
        /// <summary>
        /// Creates a new instance. 
        /// </summary>
        public NotificationBarItem()
            : this(new Schema.rmnotificationbaritem())
        {
        }


        /// <summary>
        /// Creates a new instance. 
        /// </summary>
        public NotificationBarItem(Schema.rmnotificationbaritem dObj)
            : base(dObj)
        {
        }

        /// <inheritdoc />
        public long ID
        {
            // ID reads and writes the nbiid column directly, so assigning it changes the key of
            // the wrapped row.
            get { return this.DataObject.nbiid; }
            set { this.DataObject.nbiid = value; }
        }

        /// <inheritdoc />
        public DateTime CreatedDate
        {
            // Nothing in this class sets the created date on construction; an item built from a
            // new row keeps that row's initial value until assigned.
            get { return this.DataObject.createddate; }
            set { this.DataObject.createddate = value; }
        }

        /// <inheritdoc />
        public long FromUserNum
        {
            get { return this.DataObject.fromusernum; }
            set { this.DataObject.fromusernum = value; }
        }

        /// <inheritdoc />
        public long ToUserNum
        {
            get { return this.DataObject.tousernum; }
            set { this.DataObject.tousernum = value; }
        }

        /// <inheritdoc />
        public ObjectType ObjectType
        {
            // The long column is cast to ObjectType and back, so numbers without a named member
            // round-trip unchanged.
            get { return (ObjectType)this.DataObject.objecttype; }
            set { this.DataObject.objecttype = (long)value; }
        }

        /// <inheritdoc />
        public long ObjectKey
        {
            get { return this.DataObject.objectkey; }
            set { this.DataObject.objectkey = value; }
        }

        /// <inheritdoc />
        public long ObjectSubKey
        {
            get { return this.DataObject.objectsubkey; }
            set { this.DataObject.objectsubkey = value; }
        }

        /// <inheritdoc />
        public string Description
        {
            get { return this.DataObject.rmdescription; }
            set { this.DataObject.rmdescription = value; }
        }

        /// <inheritdoc />
        public long ApplicationID
        {
            get { return this.DataObject.applicationid; }
            set { this.DataObject.applicationid = value; }
        }
    }
}
