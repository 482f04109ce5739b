/*
 * Keeps an assigned task and its parent Task in step over the composite link of TaskID plus
 * Source. Assigning Task moves this record out of the old task's AssignedTasks into the new one
 * and copies both key values across. Writing either key by hand to a value the linked task does
 * not hold drops the Task link first. The reference check in the Task setter and the equality
 * checks in the key setters stop these calls from recursing.
 */
using System;
using POCO;

namespace CorpPOCO
{
    public class AssignedTask : POCO.StateTracker
    {
        #region Primitive Properties
    
        private int _taskID;

        public int TaskID
        {
            get { return _taskID; }
            set
            {
                if (_taskID != value)
                {
                    // A TaskID that differs from the linked task's detaches from that task before
                    // it is stored, so the key and the navigation never disagree. Writing the same
                    // value does nothing.
                    if (Task != null && Task.TaskID != value)
                    {
                        Task = null;
                    }
                    _taskID = value;
                }
            }
        }
    
        private string _source;

        public string Source
        {
            get { return _source; }
            set
            {
                if (_source != value)
                {
                    // Same rule as TaskID for the second half of the key; string != compares by
                    // value, case-sensitively, so a change of case alone counts as a change.
                    if (Task != null && Task.Source != value)
                    {
                        Task = null;
                    }
                    _source = value;
                }
            }
        }
    
        public string Destination { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }

        #endregion
    
    	#region Navigation Properties

        /// <summary>
        /// Represents the navigation property Task for the one-to-many relationship from TaskID, Source (AssignedTask) to TaskID, Source (Task).
        /// </summary>
    
        private Task _task;

        public Task Task
        {
            get
            {
                return _task;
            }
            set
            {
                if (!ReferenceEquals(_task, value))
                {
                    var previousValue = _task;
                    // The field changes before FixupTask runs, so any call back into this setter
                    // during the fixup hits the ReferenceEquals guard and returns. Setting null
                    // unlinks the record but leaves TaskID and Source as they were.
                    _task = value;
                    FixupTask(previousValue);
                }
            }
        }

        #endregion
    	#region Association Fixup
    
        private void FixupTask(Task previousValue)
        {
            // The Contains check keeps Remove from running when the old task's list no longer
            // holds this record.
            if (previousValue != null && previousValue.AssignedTasks.Contains(this))
            {
                previousValue.AssignedTasks.Remove(this);
            }
    
            if (Task != null)
            {
                if (!Task.AssignedTasks.Contains(this))
                {
                    Task.AssignedTasks.Add(this);
                }
                // TaskID is copied before Source. Each copied value matches the linked task, so
                // neither key setter drops the link while it is being filled in, for example
                // TaskID 7 then Source taken from the same task.
                if (TaskID != Task.TaskID)
                {
                    TaskID = Task.TaskID;
                }
                if (Source != Task.Source)
                {
                    Source = Task.Source;
                }
            }
        }

        #endregion
    }
}
