/*
 * Holds a numeric notification type ID with its display name.
 */
namespace AMPClassLibrary.SystemModels
{
    public class NotificationType
    {
        public int TypeId { get; set; }
        public string TypeName { get; set; }
    }
}
