/*
 * Tracks one change-log item on a project: its text, its placement (Level, Parent, ItemNumber,
 * Order), its time budget, and the completion, QA, sign-off and client sign-off flags with their
 * dates and comments. Time logged against the item is kept in ProjectChangeLogTimes, and two
 * computed properties add that time to the manually entered WorkedMinutes.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectChangeLog
{

    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime CreatedOn { get; set; }
    public DateTime? DueOn { get; set; }

    public string Change { get; set; }
    public string? Notes { get; set; }

    public int Level { get; set; }
    /// <summary>
    /// Nullable Guid with no navigation property declared for it here.
    /// </summary>
    public Guid? Parent { get; set; }
    public int ItemNumber { get; set; }
    public string TeirAssignment { get; set; }
    public double AllottedMinutes { get; set; }
    public double WorkedMinutes { get; set; }
    public double TestingMinutes { get; set; }
    public int Order { get; set; }
    public DateTime IsDueOne { get; set; }
    public bool IsComplete { get; set; }
    public DateTime IsCompleteOn { get; set; }
    public string IsCompleteComments { get; set; }
    public bool IsQAed { get; set; }
    public DateTime IsQAedOn { get; set; }
    public string IsQAComments { get; set; }
    public bool IsSignedOff { get; set; }
    public bool HasBug { get; set; }
    public DateTime HasBugDate { get; set; }
    public DateTime IsSignedOffOn { get; set; }
    public string IsSignedOffComments { get; set; }
    public bool IsClientSignedOff { get; set; }
    public DateTime IsClientSignedOffOn { get; set; }
    public string IsClientSignedOffComments { get; set; }
    public DateTime LastUpdate { get; set; }

    /// <summary>
    /// Has only a getter, so it is recomputed on every read: the entries' hours are summed,
    /// converted to minutes and added to WorkedMinutes. For example, entries of 1.5 h and 0.5 h
    /// with WorkedMinutes 30 give 2 × 60 + 30 = 150. A null collection falls back to 0 through ??.
    /// </summary>
    public double TotalWorkedMinutes 
    { 
        get 
        {
            double loggedMinutes = this.ProjectChangeLogTimes?.Sum(t => t.TotalTimeHours) * 60 ?? 0;
            return loggedMinutes + this.WorkedMinutes; 

         } 
    }
    /// <summary>
    /// The same sum in hours, with WorkedMinutes divided by 60, so the example above gives 2 + 0.5
    /// = 2.5. Both totals see only the entries present in the collection when they are read.
    /// </summary>
    public double TotalWorkedHours
    {
        get
        {
            double loggedHours = this.ProjectChangeLogTimes?.Sum(t => t.TotalTimeHours) ?? 0;
            return loggedHours + (this.WorkedMinutes / 60);
        }
    }

    public Guid UserInformationID { get; set; }
    public virtual UserInformation UserInformation { get; set; }

    public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }

    public ICollection<ProjectChangeLogDate> ProjectChangeLogDates { get; set; } = new List<ProjectChangeLogDate>();
    public ICollection<ProjectChangeLogTime> ProjectChangeLogTimes { get; set; } = new List<ProjectChangeLogTime>();
}
