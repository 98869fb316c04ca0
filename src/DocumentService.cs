/*
 * Counts and lists unsigned documents and contact logs, either for one user or for that user's
 * team. Each method first looks up the caller's UserInformation row by UserID and returns 0 or an
 * empty list when there is none. The team is every active, attendance-tracking user with the same
 * CompanyID, plus the caller. The caller's Id is added even when it is already in the list;
 * matching uses Contains, so a repeated Id changes nothing. A document assignment or contact log
 * counts as unsigned when its SignDate or UserSignedDate is null.
 */
using AMPClassLibrary.Data;
using Microsoft.EntityFrameworkCore;
using AMPClassLibrary.Models;
public class DocumentService : IDocumentService
    {
        private readonly ApplicationDbContext _db;
        public DocumentService(ApplicationDbContext db)
        {
            _db = db;
        }
        public int GetUnsignDocumentsTeamCount(string username)
        {
            var user = _db.UserInformation.FirstOrDefault(u => u.UserID == username);
            if (user == null) return 0;

            var teamIds = _db.UserInformation
                .Where(u => u.CompanyID == user.CompanyID && u.IsActive == true && u.TrackAttendance == true)
                .Select(u => u.Id)
                .ToList();

            teamIds.Add(user.Id);

            // The filtered Include loads only the MyDocuments rows that have no SignDate, so the
            // loops below see only unsigned assignments. Every Document is still loaded, including
            // those with no unsigned assignments.
            var myDocuments = _db.Documents
                .Include(d => d.MyDocuments.Where(md => md.SignDate == null))
                    .ThenInclude(md => md.UserInformation)
                .ToList();

            int count = 0;
            foreach (var doc in myDocuments)
            {
                foreach (var myDocument in doc.MyDocuments)
                {
                    // This counts assignments, not documents: one document that awaits two team
                    // members adds 2. Rows whose UserInformation did not load are skipped.
                    if (myDocument.UserInformation != null && teamIds.Contains(myDocument.UserInformationID))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        public int GetUnsignDocumentsUserCount(string username)
        {
            var user = _db.UserInformation.FirstOrDefault(u => u.UserID == username);
            if (user == null) return 0;

            // The count runs in the database and covers only the caller, without building the team
            // list.
            return _db.MyDocuments.Count(md => md.SignDate == null && md.UserInformationID == user.Id);
        }

        public List<Document> GetUnsignDocuments(string username)
        {
            var user = _db.UserInformation.FirstOrDefault(u => u.UserID == username);
            if (user == null) return new List<Document>();

            var teamIds = _db.UserInformation
                .Where(u => u.CompanyID == user.CompanyID && u.IsActive == true && u.TrackAttendance == true)
                .Select(u => u.Id)
                .ToList();

            teamIds.Add(user.Id);

            var myDocuments = _db.MyDocuments
                .Include(md => md.UserInformation)
                .Include(md => md.Documents)
                .Where(md => md.SignDate == null && teamIds.Contains(md.UserInformationID))
                .ToList();

            // Several unsigned assignments can point at one document. Keying on DocumentsID keeps
            // the first Document seen for each, so a document that awaits three team members is
            // returned once.
            var uniqueDocuments = new Dictionary<Guid, Document>();
            foreach (var md in myDocuments)
            {
                if (!uniqueDocuments.ContainsKey(md.DocumentsID))
                {
                    uniqueDocuments[md.DocumentsID] = md.Documents;
                }
            }

            return uniqueDocuments.Values.ToList();
        }


        public int GetUnsignContactLogsTeamCount(string username)
        {
            var user = _db.UserInformation.FirstOrDefault(u => u.UserID == username);
            if (user == null) return 0;

            // Get all user IDs in the same company who are active and track attendance
            var teamIds = _db.UserInformation
                .Where(u => u.CompanyID == user.CompanyID && u.IsActive == true && u.TrackAttendance == true)
                .Select(u => u.Id)
                .ToList();

            teamIds.Add(user.Id);

            // Filter unsigned ContactLogs based on these user IDs
            var contactLogs = _db.ContactLog
                .Where(cl => cl.UserSignedDate == null && teamIds.Contains(cl.UserInformationID))
                .Include(x => x.UserInformation)
                .ToList();

            // Every matching row is loaded with its UserInformation before counting, so the number
            // equals the row count that GetUnsignContactLogs returns for the same user.
            return contactLogs.Count;
        }


        public int GetUnsignContactLogsUserCount(string username)
        {
            var user = _db.UserInformation.FirstOrDefault(u => u.UserID == username);
            if (user == null) return 0;

            // Filter unsigned ContactLogs for the user
            return _db.ContactLog.Count(cl => cl.UserSignedDate == null && cl.UserInformationID == user.Id);
        }

        public List<ContactLog> GetUnsignContactLogs(string username)
        {
            var user = _db.UserInformation.FirstOrDefault(u => u.UserID == username);
            if (user == null) return new List<ContactLog>();

            // Get all user IDs in the same company who are active and track attendance
            var teamIds = _db.UserInformation
                .Where(u => u.CompanyID == user.CompanyID && u.IsActive == true && u.TrackAttendance == true)
                .Select(u => u.Id)
                .ToList();

            teamIds.Add(user.Id);

            // Filter unsigned ContactLogs based on these user IDs
            var contactLogs = _db.ContactLog
                .Where(cl => cl.UserSignedDate == null && teamIds.Contains(cl.UserInformationID))
                .Include(x => x.UserInformation)
                .ToList();

            return contactLogs;
        }
    }
