/*
 * Records one coaching contact for a user: its date, category, notes and the user's feedback, with
 * a separate signature and sign-date pair for the user and for the coach. The user is linked
 * through UserInformationID.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models;

public class ContactLog
{
    /// <summary>
    /// Marks Id as the key and as generated when the row is added, so callers do not supply it.
    /// </summary>
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public Guid Id { get; set; }
    public string Name { get; set; }

    public DateTime Date { get; set; }

    [DisplayName("Coaching Category")]
    public string CoachingCategory { get; set; }

    [DisplayName("Coaching Notes")]
    public string CoachingNotes { get; set; }

    [DisplayName("User Feedback")]
    public string UserFeedback { get; set; }

    /// <summary>
    /// Nullable, so the sign date can stay empty while the signature text is still set;
    /// CoachSignedDate behaves the same way.
    /// </summary>
    [DisplayName("User Sign Date")]
    public DateTime? UserSignedDate { get; set; }

    [DisplayName("User Signature")]
    public string UserSignature { get; set; }

    [DisplayName("Coach Sign Date")]
    public DateTime? CoachSignedDate { get; set; }

    [DisplayName("Coach Signature")]
    public string CoachSignature { get; set; }

    public Guid UserInformationID { get; set; }
    public virtual UserInformation UserInformation { get; set; }
}
