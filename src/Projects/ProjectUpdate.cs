/*
 * Stores one typed update posted on a project, with its creation time, an optional body and the
 * linked user.
 */
using AMPClassLibrary.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.Kiota.Abstractions;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Net.WebSockets;
using System.Web.Mvc;

namespace AMPClassLibrary.Projects;

public class ProjectUpdate
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }

    public DateTime CreatedOn { get; set; }

    public string UpdateType { get; set; }

    /// <summary>
    /// AllowHtml lets MVC request validation accept markup in this field, so Update may hold HTML.
    /// </summary>
    [AllowHtml]
    public string? Update { get; set; }

    public Guid ProjectID { get; set; }
    public virtual Project Project { get; set; }

    public Guid UserInformationID { get; set; }
    public virtual UserInformation UserInformation { get; set; }
}
