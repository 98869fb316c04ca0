/*
 * Holds one team member's data for display: the user record, their actual schedule entries, an
 * occurrence count and three decimal scores, with no logic of its own.
 */
using AMPClassLibrary.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace AMPClassLibrary.Models
{
    public class MyTeamMember
    {
        public MyTeamMember() { }

        public UserInformation? MyUser { get; set; }
        public List<UserActualSchedule> MySchedule { get; set; } = new List<UserActualSchedule>();
        public double Occurrences { get; set; }
        [NotMapped]
        public string PhotoBase { get; set; } = string.Empty;
        public decimal RevenuePercent { get; set; }
        public decimal BillableEff { get; set; }
        public decimal Accuracy { get; set; }
    }
}
