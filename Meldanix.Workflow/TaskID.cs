using System;
using System.Runtime.Serialization;

using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Identifies a task
    /// </summary>
    [Serializable]
    public struct TaskID : IEquatable<TaskID>, ISerializable
    {
        private readonly TaskType _taskType;
        private readonly long _id;

        /// <summary>
        /// Creates a task ID for the specified task
        /// </summary>
        /// <param name="task">task to create the ID from</param>
        /// <exception cref="System.ArgumentNullException">If task null</exception>
        public TaskID(ITask task)
        {
            Guard.VerifyArgumentNotNull(task, "task");
            _taskType = task.TaskType;
            _id = task.ID;
        }

        /// <summary>
        /// Creates a task ID for the specified type and ID.
        /// </summary>
        /// <param name="taskType">type of task</param>
        /// <param name="id">ID of task</param>
        /// <overloads>
        /// Creates a new TaskID
        /// </overloads>
        public TaskID(TaskType taskType, long id)
        {
            Guard.DoNotVerify(id);

            _taskType = taskType;
            _id = id;
        }

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        /// <param name="info">Serialization info from deserialization engine</param>
        /// <param name="context">Context for deserialization</param>
        /// <exception cref="System.ArgumentNullException">If info is null</exception>
        public TaskID(SerializationInfo info, StreamingContext context)
        {
            Guard.VerifyArgumentNotNull(info, "info");

            // Parsing ignores case, which matches the lower-case name written by GetObjectData; an
            // unknown name throws.
            _taskType = (TaskType)Enum.Parse(typeof(TaskType), info.GetString(SerializedNames.Type), /*ignoreCase*/true);
            _id = info.GetInt64(SerializedNames.ID);
        }

        /// <summary>
        /// Type of task
        /// </summary>
        public TaskType TaskType { get { return _taskType; } }

        /// <summary>
        /// ID of task
        /// </summary>
        public long ID { get { return _id; } }

        /// <overrides>IEquatable{TaskID}</overrides>
        public bool Equals(TaskID other)
        {
            // Equals is not overridden for Object, so boxed comparisons and hashing use the
            // default struct behavior, not this method.
            return _taskType == other._taskType && _id == other._id;
        }

        /// <overrides>Object</overrides>
        public override string ToString()
        {
            return string.Format("[{0}] Id: {1}",
                _taskType,
                _id);
        }


        /// <overrides>ISerializable</overrides>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.VerifyArgumentNotNull(info, "info");

            // The enum is stored by lower-case name rather than by number, so the stored data does
            // not depend on the enum's numeric values.
            info.AddValue(SerializedNames.Type, this._taskType.ToString().ToLowerInvariant());
            info.AddValue(SerializedNames.ID, this._id);
        }

        private static class SerializedNames
        {
            public const string Type = "Type";
            public const string ID = "ID";
        }
    }
}
