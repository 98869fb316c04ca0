/*
 * Holds a notification priority's id, display name and numeric level, with no behaviour.
 */
using Microsoft.AspNetCore.Identity;

namespace AMPClassLibrary.SystemModels
{
    public class NotificationPriority
    {
        public int PriorityId { get; set; }
        public string PriorityName { get; set; }
        public int PriorityLevel { get; set; }
    }


}
