/*
 * Declares service contracts for API keys, unsigned documents and contact logs, calendar events,
 * project time and status calculations, administration, clients, email, Microsoft Graph file
 * storage, QuickBooks, reports, encryption, support tickets and per-user time zones. The first
 * four interfaces sit in the global namespace and the rest in AMPClassLibrary.Services. No
 * behavior lives here; each implementation decides how results are built.
 */
using System.Security.Cryptography;
using AMPClassLibrary.Services;

/// <summary>
/// Validation takes a key and a secret together and answers only true or false.
/// </summary>
public interface IApiKeyService
{
    Task<AMPClassLibrary.Models.ApiKey> GenerateApiKeyAsync();
    Task<bool> ValidateApiKeyAsync(string key, string secret);
}
/// <summary>
/// Each lookup is keyed by user name. Separate Team and User counts exist for both documents and
/// contact logs, next to a method that returns the items themselves.
/// </summary>
public interface IDocumentService
{
    int GetUnsignDocumentsTeamCount(string username);
    int GetUnsignDocumentsUserCount(string username);
    List<AMPClassLibrary.Models.Document> GetUnsignDocuments(string username);
    int GetUnsignContactLogsTeamCount(string username);
    int GetUnsignContactLogsUserCount(string username);
    List<AMPClassLibrary.Models.ContactLog> GetUnsignContactLogs(string username);
}
/// <summary>
/// GetEmployeeDates, GetAttendance and GetProjects each take an existing Events list and return a
/// list, so their calls can be chained on top of the result of GetHolidays.
/// </summary>
public interface IEventService
{
    List<Events> GetHolidays(string username);
    List<Events> GetEmployeeDates(string username, List<Events> events);
    List<Events> GetAttendance(Guid userinfoId, List<Events> events, DateTime startDate, DateTime endDate, bool includeSchedule);
    List<Events> GetProjects(Guid userinfoId, List<Events> events, DateTime startDate, DateTime endDate);
}
/// <summary>
/// CalculateProjectTimeAsync returns only a Task, so callers get no figure back. The three hour
/// getters each return a double for one user id.
/// </summary>
public interface IProjectTimeCalculationService
{
    Task CalculateProjectTimeAsync(Guid projectTimeId);
    Task<double> GetTotalClockedInHoursAsync(Guid userId);
    Task<double> GetProjectHoursAsync(Guid userId);
    Task<double> GetScheduledHoursAsync(Guid userId);
}

namespace AMPClassLibrary.Services
{
    /// <summary>
    /// Merges and promotion report their outcome as a tuple of success flag, message and subject,
    /// and every method takes the acting user's id first.
    /// </summary>
    public interface IAdminService
    {
        Task<(bool success, string message, string subject)> MergeClientsAsync(string userId, Guid clientToKeep, Guid clientToMerge);
        Task<(bool success, string message, string subject)> MergePeopleAsync(string userId, Guid peopleToKeep, Guid peopleToMerge);
        Task<(bool success, string message, string subject)> PromoteToOrganizationAsync(string userId, Guid clientCompanyId);
        Task<List<SystemModels.ClientSearchResults>> SearchClientsAsync(string userId, Guid clientId, string term);
    }
    /// <summary>
    /// GetClientsWithoutCompanyAsync is the only method here whose list may be null, so callers
    /// must check for null as well as empty.
    /// </summary>
    public interface IClientService
    {
        Task<List<AMPClassLibrary.Projects.ClientCompany>> GetClientCompaniesAsync(string userId);
        Task<List<AMPClassLibrary.Projects.Client>> GetClientsByCompanyIdAsync(Guid clientCompanyId);
        Task<List<AMPClassLibrary.Projects.Project>> GetProjectsByCompanyIdAsync(Guid clientCompanyId);
        Task<List<AMPClassLibrary.Projects.Client>?> GetClientsWithoutCompanyAsync();
    }
    public interface IContactLogService
    {
        Task<List<AMPClassLibrary.Models.ContactLog>> GetContactLogsForUserAsync(Guid userId);
        Task<AMPClassLibrary.Models.ContactLog> GetContactLogByIdAsync(Guid id);
        Task AddContactLogAsync(AMPClassLibrary.Models.ContactLog contactLog);
        Task UpdateContactLogAsync(AMPClassLibrary.Models.ContactLog contactLog);
        Task<bool> ContactLogExistsAsync(Guid id);
        Task DeleteContactLogAsync(Guid id);
    }
    /// <summary>
    /// SendDailyProjectSummaryAsync is overloaded for one address or an array of addresses; the
    /// general send methods split the same way under two names.
    /// </summary>
    public interface IEmailService
    {
        Task SendEmailAsync(string email, string subject, string message);
        Task SendEmailToMultipleAsync(string[] emails, string subject, string message);
        Task SendDailyProjectSummaryAsync(string email, string subject, string message);
        Task SendDailyProjectSummaryAsync(string[] emails, string subject, string message);
        Task SendGeneralAmpUpdateAsync(string email, string subject, string message);
    }
    /// <summary>
    /// The two GetCompanyUserPhotoPath overloads differ only in argument type: a string is a user
    /// id, a Guid an organization id.
    /// </summary>
    public interface IHelperService
    {
        string GetMarginClass(decimal marginPercent);
        string GetIconClass(decimal marginPercent);
        List<AMPClassLibrary.Models.AccountVideo> GetEmployeeDatesForLogin(List<AMPClassLibrary.Models.AccountVideo> input);
        List<AMPClassLibrary.Models.UserInformation> GetMyTeamForAttendance(string username);
        double GetMyOccurrenceCount(Guid userId);
        string GetCompanyUserPhotoPath(string userId);
        string GetCompanyUserPhotoPath(Guid orgId);
        string GetCompanyGalleryPath(string userId);
        string GetCompanyPath(string userId);
    }
    public interface IHolidayService
    {
        Task CreateHolidaysAsync(Guid organizationId, int? year = null);
    }
    public interface ILoginVideoService
    {
        Task<Dictionary<int, string>> GetLoginVideoAsync();
    }
    /// <summary>
    /// Several lookups return nullable strings or lists, so a null result must be handled before
    /// its id or link is used.
    /// </summary>
    public interface IMicrosoftGraphService
    {
        Task<string?> GetParentSiteAsync(string siteId);
        Task<string?> GetMyProjectAsync(string client, string project);
        Task EnsureFolderExistsAsync(string siteId, string documentLibraryName, string nestedFolderPath);
        Task<string?> GetFolderIfExistsAsync(string folderPath);
        Task<List<Microsoft.Graph.Models.DriveItem>?> GetFolderItemsByIdAsync(string folderId);
        Task<string?> GetFileLinkAsync(string fileId);
        Task<string> GenerateHtmlForFolderItemsAsync(string folderId);
        Task<string?> CreateFolderInActiveFolder(string parentFolderId, string folderName);
        Task<string> UploadFileToFolder(string folderId, string fileName, Stream fileStream);
    }
    public interface IProjectCalculationService
    {
        Task RecalculateProjectStatusAsync(Guid projectId);
    }
    /// <summary>
    /// The methods follow the OAuth order: send the user to GetAuthorizationUrl, exchange the
    /// returned code in GetAccessToken, then pass that token with the company's realmId to
    /// GetCustomers.
    /// </summary>
    public interface IQuickBooksAuthService
    {
        string GetAuthorizationUrl();
        Task<string> GetAccessToken(string authorizationCode);
        Task<List<QuickBooks.Net.Data.Models.Customer>> GetCustomers(string accessToken, string realmId);
    }
    public interface IReportService
    {
        AMPClassLibrary.Models.EmployeePerformance GetEmployeePerformance(List<Guid> userIds, DateTime startDate, DateTime endDate, string team);
        AMPClassLibrary.Models.Performance GetPerformance(List<Guid> userIds, DateTime startDate, DateTime endDate, AMPClassLibrary.Projects.Project project);
        List<AMPClassLibrary.Models.PerformanceV3> GetPerformanceReviewV3(Guid userId, DateTime startDate, DateTime endDate, bool isSummary);
        List<AMPClassLibrary.Models.EmployeeActivity> GetEmployeeActivity(DateTime startDate, DateTime endDate, Guid organizationId);
        bool SendProjectSummary(string userName);
        bool SendClientProjectUpdate(Guid projectId);
        bool SendUserSchedule(string userId, DateTime startDate, DateTime endDate);
        bool GetMyPriorityEmail(Guid userId);
    }
    /// <summary>
    /// Encrypt pairs with Decrypt, and EncodeString with DecodeString; every value, ciphertext
    /// included, travels as a string.
    /// </summary>
    public interface ISecurityService
    {        
        string Encrypt(string text);        
        string Decrypt(string cipherText);        
        string EncodeString(string value);        
        string DecodeString(string encoded);        
    }
    /// <summary>
    /// GetSupportByIdAsync and UpdateSupportAsync return nullable tickets and DeleteSupportAsync a
    /// bool, so callers must handle a null or false result.
    /// </summary>
    public interface ISupportService
    {
        Task<AMPClassLibrary.Models.SupportTicket> CreateSupportAsync(AMPClassLibrary.Models.SupportTicket support);
        Task<AMPClassLibrary.Models.SupportTicket?> GetSupportByIdAsync(Guid id);
        Task<List<AMPClassLibrary.Models.SupportTicket>> GetAllSupportsAsync();
        Task<AMPClassLibrary.Models.SupportTicket?> UpdateSupportAsync(Guid id, AMPClassLibrary.Models.SupportTicket updatedSupport);
        Task<bool> DeleteSupportAsync(Guid id);
        Task CreateSupportCommnetAsync(Guid id, string comment);
    }
    /// <summary>
    /// Both converters accept a nullable DateTime yet return a non-nullable one, so an
    /// implementation has to yield some value even for null input.
    /// </summary>
    public interface IUserContextService
    {
        string GetCurrentUserName();
        string GetMyTimeZone();
        DateTime ConvertToUserTime(DateTime? dt);
        DateTime ConvertFromUserTime(DateTime? dt);
    }
}
