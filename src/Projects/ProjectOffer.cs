/*
 * Records one offer amount made on a project, with its date, an acceptance flag, notes and the
 * linked user.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

public class ProjectOffer
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime DateCreated { get; set; }

    /// <summary>
    /// N2 formats the amount with two decimals and group separators, not as currency.
    /// </summary>
    [DisplayFormat(DataFormatString = "{0:N2}")]
    public double Amount { get; set; }

    public bool IsAccepted { get; set; }

	public string Notes { get; set; }

	public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }

    public Guid UserInformationID { get; set; }
    public virtual UserInformation UserInformation { get; set; }
}
