/*
 * Maintains client records within one organization: it merges two client companies, merges two
 * people, promotes a client company to an Organization, and searches people by name. Each
 * operation first loads the caller's UserInformation and uses its CompanyID, so rows owned by
 * another organization are reported as not found. Changes are staged on the injected context and
 * committed by one SaveChangesAsync at the end of each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using AMPClassLibrary.Projects;
using Newtonsoft.Json.Linq;
using AMPClassLibrary.SystemModels;

namespace AMPClassLibrary.Services
{
    public class AdminService : IAdminService
    {
        private readonly ApplicationDbContext _context;

        public AdminService(ApplicationDbContext context)
        {
            _context = context;
        }

        public async Task<(bool success, string message, string subject)> MergeClientsAsync(string userId, Guid clientToKeep, Guid clientToMerge)
        {
            // Merging a company into itself, or using an empty Guid, is rejected before any query
            // runs.
            if (clientToKeep == clientToMerge || clientToKeep == Guid.Empty || clientToMerge == Guid.Empty)
                return (false, "Invalid client selection.", null);

            var myUser = await _context.UserInformation.FirstOrDefaultAsync(u => u.UserID == userId);
            if (myUser == null) return (false, "User not found.", null);

            var toKeep = await _context.ClientCompany.FirstOrDefaultAsync(c => c.ID == clientToKeep && c.OrganizationID == myUser.CompanyID);
            // The Include calls load this company's projects and people so the loops below can
            // reassign them.
            var toMerge = await _context.ClientCompany
                .Include(c => c.Projects)
                .Include(c => c.Clients)
                .FirstOrDefaultAsync(c => c.ID == clientToMerge && c.OrganizationID == myUser.CompanyID);

            if (toKeep == null || toMerge == null) return (false, "One of the client companies was not found.", null);

            // Both loops run before the Remove, so the dependent rows move to the kept company
            // instead of pointing at the deleted one.
            foreach (var project in toMerge.Projects) project.ClientCompanyID = clientToKeep;
            foreach (var client in toMerge.Clients) client.ClientCompanyID = clientToKeep;

            _context.ClientCompany.Remove(toMerge);
            await _context.SaveChangesAsync();
            return (true, "Merge completed successfully.", null);
        }

        public async Task<(bool success, string message, string subject)> MergePeopleAsync(string userId, Guid keepId, Guid mergeId)
        {
            if (keepId == mergeId || keepId == Guid.Empty || mergeId == Guid.Empty)
                return (false, "Invalid people selection.", null);

            var myUser = await _context.UserInformation.FirstOrDefaultAsync(u => u.UserID == userId);
            if (myUser == null) return (false, "User not found.", null);

            // FindAsync looks up by key only, so ownership is checked on the next line, and a
            // missing client and one from another organization get the same message.
            var keep = await _context.Clients.FindAsync(keepId);
            var merge = await _context.Clients.FindAsync(mergeId);
            if (keep == null || merge == null || keep.OrganizationID != myUser.CompanyID || merge.OrganizationID != myUser.CompanyID) return (false, "One of the clients was not found.", null);

            // ToList loads the team rows into the tracked context, so the save below writes their
            // changed ClientID.
            var stakeholders = _context.ProjectTeams.Where(p => p.ClientID == mergeId).ToList();
            stakeholders.ForEach(s => s.ClientID = keepId);

            MergeClientProperties(keep, merge);

            _context.Clients.Remove(merge);
            await _context.SaveChangesAsync();
            return (true, "Merge completed successfully.", null);
        }

        /// <summary>
        /// The ??= lines fill only null fields on keep, so an empty string there stays. Notes are
        /// appended with no separator: "call back" plus "prefers email" gives "call backprefers
        /// email". SendExternalUpdate always takes merge's value.
        /// </summary>
        private void MergeClientProperties(Client keep, Client merge)
        {
            keep.Name ??= merge.Name;
            keep.FirstName ??= merge.FirstName;
            keep.LastName ??= merge.LastName;
            keep.ProfilePicture ??= merge.ProfilePicture;
            keep.Notes += merge.Notes;
            keep.SendExternalUpdate = merge.SendExternalUpdate;

            // Distinct non-empty values are joined with a slash, so "iOS" and "Android" give
            // "iOS/Android". Distinct compares whole strings, so merging "Android" into
            // "iOS/Android" gives "iOS/Android/Android".
            if (!string.IsNullOrWhiteSpace(merge.Platform))
                keep.Platform = string.Join("/", new[] { keep.Platform, merge.Platform }.Where(s => !string.IsNullOrEmpty(s)).Distinct());

            if (!string.IsNullOrWhiteSpace(merge.UserName) && keep.UserName != merge.UserName)
                keep.UserName = string.Join("/", new[] { keep.UserName, merge.UserName }.Where(s => !string.IsNullOrEmpty(s)).Distinct());

            if (!string.IsNullOrWhiteSpace(merge.Title) && keep.Title != merge.Title)
                keep.Title = string.Join("/", new[] { keep.Title, merge.Title }.Where(s => !string.IsNullOrEmpty(s)).Distinct());
        }

        public async Task<(bool success, string message, string subject)> PromoteToOrganizationAsync(string userId, Guid clientCompanyId)
        {
            if (clientCompanyId == Guid.Empty) return (false, "ClientCompanyID cannot be empty.", null);

            var myUser = await _context.UserInformation.FirstOrDefaultAsync(m => m.UserID == userId);
            if (myUser == null) return (false, "User information not found.", null);

            var clientCompany = await _context.ClientCompany.FindAsync(clientCompanyId);
            if (clientCompany == null || clientCompany.OrganizationID != myUser.CompanyID) return (false, "Client company not found.", null);

            // The new Organization reuses the client company's ID, so a match here means the
            // company was already promoted, and the call succeeds without changes.
            var org = await _context.Organization.FindAsync(clientCompanyId);
            if (org != null) return (true, "Organization already exists.", null);

            var newOrg = new Organization
            {
                ID = clientCompanyId,
                Name = clientCompany.Name,
                AppCode = $"{clientCompany.Name?.Substring(0, Math.Min(6, clientCompany.Name.Length))}-{GenerateRandomSixDigits()}"
            };

            _context.Organization.Add(newOrg);
            await _context.SaveChangesAsync();
            return (true, "Organization created successfully.", null);
        }

        /// <summary>
        /// The upper bound of GetInt32 is exclusive, so values run from 100000 to 999998.
        /// </summary>
        public int GenerateRandomSixDigits() => RandomNumberGenerator.GetInt32(100000, 999999);

        public async Task<List<ClientSearchResults>> SearchClientsAsync(string userId, Guid clientId, string term)
        {
            var results = new List<ClientSearchResults>();
            var myUser = await _context.UserInformation.FirstOrDefaultAsync(u => u.UserID == userId);
            if (myUser == null || string.IsNullOrWhiteSpace(term)) return results;

            var query = _context.Clients
                .Where(c => c.OrganizationID == myUser.CompanyID && c.Name.Contains(term) &&
                            (clientId == Guid.Empty ? c.ClientCompanyID == null : c.ClientCompanyID == clientId))
                .Select(c => new ClientSearchResults { ID = c.ID, Name = c.Name });

            results = await query.ToListAsync();
            return results;
        }

    }
}
