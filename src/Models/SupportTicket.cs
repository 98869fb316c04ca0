/*
 * A support ticket whose status, category, request, notes and priority are free strings that
 * default to empty rather than null; UpdatedAt and UpdatedBy stay null until set.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class SupportTicket
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid Id { get; set; }
        public string Status { get; set; } = string.Empty;
        public string Category { get; set; } = string.Empty;
        public string SupportRequest { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string Priority { get; set; } = string.Empty;
        public DateTime? UpdatedAt { get; set; }
        public string? UpdatedBy { get; set; }

        /// <summary>
        /// Not stored: SupportService fills it on every read with the encoded ticket id.
        /// </summary>
        [NotMapped]
        public string? Code { get; set; }

        /// <summary>
        /// Names SupportComment.SupportId as the dependent's foreign key; without it, EF would look
        /// for a ticket-named key column by convention and add a shadow one instead.
        /// </summary>
        [ForeignKey(nameof(SupportComment.SupportId))]
        public ICollection<SupportComment> Comments { get; set; } = new List<SupportComment>();
    }
}
