/*
 * Creates and checks API credentials stored in ApiKeys. GenerateApiKeyAsync makes a key from 32
 * random bytes and a secret from 64 random bytes, both as Base64 text, then saves the row and
 * returns it. ValidateApiKeyAsync reports whether any stored row matches both strings exactly.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using AMPClassLibrary.Data;
using AMPClassLibrary.Models;
using Microsoft.EntityFrameworkCore;

public class ApiKeyService : IApiKeyService
{
    private readonly ApplicationDbContext _db;

    public ApiKeyService(ApplicationDbContext db)
    {
        _db = db;
    }

    public async Task<ApiKey> GenerateApiKeyAsync()
    {
        var apiKey = new ApiKey
        {
            Key = GenerateKey(),
            Secret = GenerateSecret(),
            CreatedAt = System.DateTime.UtcNow
        };

        _db.ApiKeys.Add(apiKey);
        await _db.SaveChangesAsync();

        return apiKey;
    }

    public async Task<bool> ValidateApiKeyAsync(string key, string secret)
    {
        // Key and secret must match on the same row, so a valid key paired with another row's
        // secret gives false.
        return await _db.ApiKeys.AnyAsync(apiKey => apiKey.Key == key && apiKey.Secret == secret);
    }

    private static string GenerateKey()
    {
        return Convert.ToBase64String(GenerateRandomBytes(32));
    }

    private static string GenerateSecret()
    {
        return Convert.ToBase64String(GenerateRandomBytes(64));
    }

    /// <summary>
    /// Bytes come from the platform's cryptographic generator. Base64 turns 32 bytes into 44
    /// characters and 64 bytes into 88.
    /// </summary>
    private static byte[] GenerateRandomBytes(int length)
    {
        using (var rng = RandomNumberGenerator.Create())
        {
            var bytes = new byte[length];
            rng.GetBytes(bytes);
            return bytes;
        }
    }
}
