/*
 * Records one invoice for a project: its number, its creation, due and received dates, its amount,
 * a paid flag, notes and the linked user.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectInvoice
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }
    public string InvoiceNumber { get; set;}

    public DateTime DateCreated { get; set; }
    /// <summary>
    /// The due and received dates are nullable, so either can be left empty; IsPaid is set on its
    /// own and is not derived from DateRecieved.
    /// </summary>
    public DateTime? DateDue { get; set; }
    public DateTime? DateRecieved { get; set; }

    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double Amount { get; set; }

    public bool IsPaid { get; set; }


	public string Notes { get; set; }

	public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }

    public Guid UserInformationID { get; set; }
    public virtual UserInformation UserInformation { get; set; }
}
