using System.Text.Json.Serialization;

namespace Avalonia.Controls.OAuth2.MetadataClient;

/// <summary>
/// OpenID Connect Discovery 1.0 / RFC 8414 authorization server metadata. Only the fields needed
/// to drive an authorization-code flow are represented; unknown properties are ignored.
/// </summary>
internal sealed class AuthorizationServerMetadata
{
    /// <summary>
    /// An absent JSON property leaves its field null, so check each field before using it.
    /// </summary>
    [JsonPropertyName("issuer")]
    public string? Issuer { get; init; }

    [JsonPropertyName("authorization_endpoint")]
    public string? AuthorizationEndpoint { get; init; }

    [JsonPropertyName("token_endpoint")]
    public string? TokenEndpoint { get; init; }

    /// <summary>
    /// Null means the server omitted the field. It is not the same as an empty list.
    /// </summary>
    [JsonPropertyName("code_challenge_methods_supported")]
    public string[]? CodeChallengeMethodsSupported { get; init; }

    [JsonPropertyName("scopes_supported")]
    public string[]? ScopesSupported { get; init; }

    [JsonPropertyName("response_types_supported")]
    public string[]? ResponseTypesSupported { get; init; }
}
