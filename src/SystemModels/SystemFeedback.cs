/*
 * An entity for feedback a user submits, tied to both that user and an organization. Page and
 * Status may be null.
 */
using AMPClassLibrary.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.SystemModels
{
    public class SystemFeedback
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Page { get; set; }
        public string? Status { get; set; }
        public string Description { get; set; }
        public Guid OrganizationID { get; set; }
        public virtual Organization Organization { get; set; }
        public Guid UserInformationID { get; set; }
        public virtual UserInformation UserInformation { get; set; }
    }
}
