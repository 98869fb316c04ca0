/*
 * Represents a client company that belongs to an Organization and holds its projects and client
 * contacts. The four NotMapped display values are left out of the table by EF Core, so they are
 * empty after loading until other code fills them.
 */
using AMPClassLibrary.Models;

namespace AMPClassLibrary.Projects;

public class ClientCompany 
{
    public Guid ID { get; set; }
    public DateTime CreatedDate {  get; set; }

    public string Name { get; set; } = string.Empty;

    public Guid OrganizationID { get; set; }
    public virtual Organization Organization { get; set; }

    /// <summary>
    /// Starts as an empty list, so a new instance can be added to without a null check.
    /// </summary>
    public ICollection<Project> Projects { get; set; } = new List<Project>();
    public ICollection<Client> Clients { get; set; } = new List<Client>();

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string MarginClass { get; set;}

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public string IconClass { get; set;}

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public decimal Margin { get; set;}

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
	public decimal Invoices { get; set;}

}
