/*
 * A client contact owned by one organization, with optional name, contact and profile strings.
 * ClientCompanyID and its navigation are null when the client belongs to no company, and merging
 * rewrites them.
 */
namespace AMPClassLibrary.Projects;

public class Client
{
    public Guid ID { get; set; }
    public string? Name { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? ProfilePicture { get; set; }
    public string? Notes { get; set; }
    public string? Platform { get; set; }
    public string? UserName { get; set; }
    public string? Title { get; set; }
    public bool SendExternalUpdate { get; set; }

    public Guid OrganizationID { get; set; }

    public Guid? ClientCompanyID { get; set; }
    public virtual ClientCompany? ClientCompany { get; set; }
}
