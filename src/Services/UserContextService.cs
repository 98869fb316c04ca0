/*
 * Resolves the signed-in user's name and stored time zone, and converts times between UTC and that
 * zone. Both conversions look the zone up on every call through GetMyTimeZone, which queries
 * UserInformation.
 */
using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace AMPClassLibrary.Services;

public class UserContextService : IUserContextService
{

    private readonly IHttpContextAccessor _httpContextAccessor;
    private readonly ApplicationDbContext _db;

    public UserContextService(IHttpContextAccessor accessor, ApplicationDbContext db)
    {
        _httpContextAccessor = accessor;
        _db = db;
    }

    public string? GetCurrentUserName()
    {
        var user = _httpContextAccessor.HttpContext?.User;
        // Returns null for anonymous requests and when there is no current HTTP context.
        return user?.Identity?.IsAuthenticated == true ? user.Identity.Name : null;
    }

    public string GetMyTimeZone()
    {
        var userId = GetCurrentUserName();
        var info = _db.UserInformation.FirstOrDefault(m => m.UserID == userId);

        // Falls back to this Windows zone ID when there is no matching user row or the row has no
        // zone.
        return info?.TimeZone ?? "Central Standard Time";
    }

    public DateTime ConvertToUserTime(DateTime? dt)
    {
        // FindSystemTimeZoneById throws when the ID is unknown on the host. A null dt converts the
        // current UTC time, and a value of Local kind makes ConvertTimeFromUtc throw.
        TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById(GetMyTimeZone());
        return TimeZoneInfo.ConvertTimeFromUtc(dt ?? DateTime.UtcNow, zone);
    }

    public DateTime ConvertFromUserTime(DateTime? dt)
    {
        // A null input returns the current UTC time without conversion. A time that doesn't exist
        // in the zone, such as one skipped by a daylight-saving change, throws.
        if (dt == null) return DateTime.UtcNow;
        TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById(GetMyTimeZone());
        return TimeZoneInfo.ConvertTimeToUtc((DateTime)dt, zone);
    }
}
