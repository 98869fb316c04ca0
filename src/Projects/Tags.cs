/*
 * A tag text paired with an ID, kept out of EF Core mapping by NotMapped.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Projects;

[NotMapped]
public class Tags
{
    public string Tag { get; set; }
    public Guid ID { get; set; }
}
