/*
 * Stores and reads support tickets and their comments through the EF context, stamping audit
 * fields with the current HTTP user's Name claim. Every read fills Code by passing the ticket's Id
 * through ISecurityService.EncodeString, so the value is computed each time rather than loaded.
 * Updates copy only the editable fields onto the tracked row before saving, and lookups by id
 * drive both update and delete.
 */
using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Graph.Models;
using QuickBooks.Net.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AMPClassLibrary.Services
{
    public class SupportService : ISupportService
    {
        private readonly ApplicationDbContext _context;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly ISecurityService _securityService;

        public SupportService(ApplicationDbContext context, IHttpContextAccessor httpContextAccessor, ISecurityService securityService)
        {
            _context = context;
            _httpContextAccessor = httpContextAccessor;
            _securityService = securityService;
        }

        /// <summary>
        /// Creator and updater are both the current user's Name claim, or null when there is no
        /// HTTP context or claim. Both timestamps use the server's local time.
        /// </summary>
        public async Task CreateSupportCommnetAsync(Guid id, String comment)
        {
            SupportComment newSupportComment = new SupportComment();
            newSupportComment.SupportId = id;
            newSupportComment.Comment = comment;

            var user = _httpContextAccessor.HttpContext?.User;
            newSupportComment.CreatedAt = DateTime.Now;
            newSupportComment.CreatedBy = user?.FindFirst(System.Security.Claims.ClaimTypes.Name)?.Value;
            newSupportComment.UpdatedAt = DateTime.Now;
            newSupportComment.UpdatedBy = user?.FindFirst(System.Security.Claims.ClaimTypes.Name)?.Value;

            _context.SupportComments.Add(newSupportComment);
            await _context.SaveChangesAsync();

        }

        public async Task<SupportTicket> CreateSupportAsync(SupportTicket support)
        {
            // Every new ticket starts as "Pending", whatever status the caller sent. The same
            // object is returned after saving.
            support.Status = "Pending";

            _context.SupportTickets.Add(support);
            await _context.SaveChangesAsync();
            return support;
        }

        public async Task<SupportTicket> GetSupportByIdAsync(Guid id)
        {
            // Comments are loaded with the ticket, and null is returned when no ticket matches.
            var Supportticket = await _context.SupportTickets
                .Include(m => m.Comments)
                .FirstOrDefaultAsync(s => s.Id == id);
            if (Supportticket != null)
            {
                Supportticket.Code = _securityService.EncodeString(Supportticket.Id.ToString());
            }
            return Supportticket;
        }

        public async Task<List<SupportTicket>> GetAllSupportsAsync()
        {
            // Loads every ticket without its comments and sets each ticket's Code.
            List<SupportTicket> SupportRequests = await _context.SupportTickets.ToListAsync();
            foreach (var ticket in SupportRequests)
            {
                ticket.Code = _securityService.EncodeString(ticket.Id.ToString());
            }
            return SupportRequests;
        }

        public async Task<SupportTicket> UpdateSupportAsync(Guid id, SupportTicket updatedSupport)
        {
            // FindAsync checks tracked entities first, then queries by key. A missing ticket
            // throws KeyNotFoundException.
            SupportTicket existingSupport = await _context.SupportTickets.FindAsync(id);
            if (existingSupport == null)
            {
                throw new KeyNotFoundException("Support request not found.");
            }

            existingSupport.Category = updatedSupport.Category;
            existingSupport.SupportRequest = updatedSupport.SupportRequest;
            existingSupport.Status = updatedSupport.Status;
            existingSupport.Notes = updatedSupport.Notes;
            existingSupport.Priority = updatedSupport.Priority;

            var user = _httpContextAccessor.HttpContext?.User;
            existingSupport.UpdatedAt = DateTime.Now;
            existingSupport.UpdatedBy = user?.FindFirst(System.Security.Claims.ClaimTypes.Name)?.Value;

            // Update marks every column of the entity as modified, not just the ones copied above.
            _context.SupportTickets.Update(existingSupport);
            await _context.SaveChangesAsync();

            return existingSupport;
        }
        public async Task<bool> DeleteSupportAsync(Guid id)
        {
            // Returns false when no ticket has this id, and true after the row is removed and
            // saved.
            SupportTicket support = await _context.SupportTickets.FindAsync(id);

            if (support == null)
            {
                return false;
            }

            _context.SupportTickets.Remove(support);
            await _context.SaveChangesAsync();
            return true;
        }

    }
}
