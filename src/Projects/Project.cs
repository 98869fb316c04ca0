/*
 * Central project entity with lifecycle, status and scheduling fields, stored totals for time,
 * invoicing, offers, billing, cost and margin, and the child collections that point back to it
 * through ProjectID. Every total is a plain settable property, so nothing in this class recomputes
 * it from the child rows; whatever code writes the totals must keep them in step. Four NotMapped
 * values exist only for display and are not stored.
 */
using AMPClassLibrary.Models;
using AMPClassLibrary.SystemModels;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.Contracts;
using System.Reflection.Metadata;

namespace AMPClassLibrary.Projects;

public class Project
{
    public Guid ID { get; set; }
    public string LifeCycleStage { get; set; }
    public string Name { get; set; }
    public DateTime CreatedDate { get; set; }
    public string Status { get; set; }
    public string Category { get; set; }
    public string Source { get; set; }
    public DateTime? DueDate { get; set; }
    public bool HasNDA { get; set; }
    public bool DeleteData { get; set; }
    public DateTime LastUpdateDate { get; set; }
    public string LastUpdate { get; set; }
    public string Highlights { get; set; }
    /// <summary>
    /// Defaults to true, so a new project is included in contract review unless it is switched off.
    /// </summary>
    public bool IncludeInContractReview { get; set; } = true;

    /// <summary>
    /// N2 shows two decimals with group separators, so 5400 displays as 5,400.00; the seconds and
    /// hours pairs are stored separately and are not converted into each other here.
    /// </summary>
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double TotalTimeSpentSeconds { get; set; }
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double TotalTimeSpentHours { get; set; }

    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double TotalChangLogTimeSpentSeconds { get; set; }
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double TotalChangeLogTimeSpentHours { get; set; }

    /// <summary>
    /// C2 formats the value as currency in the current culture with two decimals.
    /// </summary>
    [DisplayFormat(DataFormatString = "{0:C2}")]
    public double TotalInvoiced { get; set; }
    [DisplayFormat(DataFormatString = "{0:C2}")]
    public double TotalOffers { get; set; }
    [DisplayFormat(DataFormatString = "{0:C2}")]
    public double AmountPerHour { get; set; }

    public double TotalEmployeeBilling { get; set; }
    [DisplayFormat(DataFormatString = "{0:C2}")]
    public decimal TotalGrossMarginDollar { get; set; }
    /// <summary>
    /// P2 multiplies by 100 for display, so a stored 0.25 shows as 25.00%; the value has to be kept
    /// as a fraction.
    /// </summary>
    [DisplayFormat(DataFormatString = "{0:P2}")]
    public decimal TotalGrossMarginPercent { get; set; }
    /// <summary>
    /// Defaults to false, so client updates stay off until set.
    /// </summary>
    public bool SendClientUpdates { get; set; } = false;

    /// <summary>
    /// Nullable, so a project with no reviews can hold no count or rating instead of zero.
    /// </summary>
    public double? ReviewCounts { get; set; }
    public double? ReviewRating { get; set; }

    public string ProjectPath { get; set;}

    [DisplayFormat(DataFormatString = "{0:C2}")]
    public decimal BillingRate { get; set; }
    [DisplayFormat(DataFormatString = "{0:C2}")]
    public decimal TotalWage { get; set; }
    [DisplayFormat(DataFormatString = "{0:C2}")]
    public decimal TotalCost { get; set; }
    public bool HasFirstDelivery { get; set; }
    public double DeliveryCount { get; set; }


    /// <summary>
    /// NotMapped: EF Core leaves these four out of the table, so they are empty after loading until
    /// code sets them.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string MarginClass { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string IconClass { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public decimal Margin { get; set; }

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public decimal Invoices { get; set; }
    public Guid OrganizationID { get; set; }
    public virtual Organization Organization { get; set; }

    public Guid? ClientCompanyID { get; set; }
    public virtual ClientCompany ClientCompany { get; set; }

    /// <summary>
    /// Each collection starts as an empty list, so it can be added to on a new project without a
    /// null check; on a loaded project it holds only the rows that were loaded.
    /// </summary>
    public ICollection<ProjectTeam> ProjectTeam { get; set; } = new List<ProjectTeam>();
    public ICollection<ProjectUpdate> ProjectUpdates { get; set; } = new List<ProjectUpdate>();
    public ICollection<ProjectStatus> ProjectStatus { get; set; } = new List<ProjectStatus>();
    public ICollection<ProjectLink> ProjectLinks { get; set; } = new List<ProjectLink>();
    public ICollection<ProjectTime> ProjectTime { get; set; } = new List<ProjectTime>();
    public ICollection<ProjectInvoice> ProjectInvoice { get; set; } = new List<ProjectInvoice>();
    public ICollection<ProjectOffer> ProjectOffers { get; set; } = new List<ProjectOffer>();
    public ICollection<ProjectReview> ProjectReview { get; set; } = new List<ProjectReview>();
    public ICollection<ProjectChangeLog> ProjectChangeLogs { get; set; } = new List<ProjectChangeLog>();
    public ICollection<ProjectCost> ProjectCosts { get; set; } = new List<ProjectCost>();
    public ICollection<ProjectWiki> ProjectWikis { get; set; } = new List<ProjectWiki>();
    
}
