using System;
using System.Collections.Generic;

namespace PostIt.Services;

/// <summary>
/// Contact with its e-mail addresses.
/// </summary>
public sealed record ContactDto(
    string Id,
    string DisplayName,
    IReadOnlyList<string> Emails);

/// <summary>
/// Minimal user profile.
/// </summary>
public sealed record UserSummary(
    string Id,
    string UserName,
    string FullName,
    string Avatar,
    string Email)
{
    /// <summary>
    /// A FullName that is null, empty or only whitespace falls back to UserName, so "  " shows the
    /// user name; UserName itself is never checked.
    /// </summary>
    public string DisplayName => string.IsNullOrWhiteSpace(FullName) ? UserName : FullName;
}

/// <summary>
/// Persisted refresh-token record. Holds the refresh token plus the cached
/// access token and its expiry.
/// </summary>
public sealed record RefreshTokenRecord(
    string AccessToken,
    string RefreshToken,
    DateTimeOffset AccessTokenExpiresAt,
    string? IdToken = null);
