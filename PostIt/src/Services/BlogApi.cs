using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Yavsc.Blogspot;

namespace PostIt.Services;

/// <summary>
/// Client of the blog server. Every call awaits off the calling thread, so a caller that blocks
/// the UI thread on it does not deadlock.
/// </summary>
public sealed class BlogApi
{
    /// <summary>
    /// The server used when neither the "--server URL" argument nor the POSTIT_SERVER environment
    /// variable names one: the stand-in on this machine.
    /// </summary>
    public const string DefaultServer = "http://127.0.0.1:5080/";

    private readonly HttpClient _http;

    public BlogApi(Uri baseAddress)
    {
        _http = new HttpClient { BaseAddress = baseAddress };
    }

    /// <summary>
    /// The server's base address: the value after "--server" in args, else POSTIT_SERVER, else DefaultServer.
    /// </summary>
    public static Uri ServerAddress(IReadOnlyList<string>? args)
    {
        var i = args?.ToList().IndexOf("--server") ?? -1;
        var url = i >= 0 && i + 1 < args!.Count ? args[i + 1] : Environment.GetEnvironmentVariable("POSTIT_SERVER");
        return new Uri(string.IsNullOrWhiteSpace(url) ? DefaultServer : url.TrimEnd('/') + "/");
    }

    public async Task<List<BlogPostDto>> GetPostsAsync(string? search = null) =>
        await _http.GetFromJsonAsync<List<BlogPostDto>>(
            string.IsNullOrEmpty(search) ? "api/blog" : "api/blog?search=" + Uri.EscapeDataString(search)).ConfigureAwait(false) ?? [];

    public async Task<BlogPostDto> CreatePostAsync(BlogPostDto post)
    {
        var response = (await _http.PostAsJsonAsync("api/blog", post).ConfigureAwait(false)).EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<BlogPostDto>().ConfigureAwait(false))!;
    }

    public async Task UpdatePostAsync(BlogPostDto post) =>
        (await _http.PutAsJsonAsync($"api/blog/{post.Id}", post).ConfigureAwait(false)).EnsureSuccessStatusCode();

    public async Task DeletePostAsync(long id) =>
        (await _http.DeleteAsync($"api/blog/{id}").ConfigureAwait(false)).EnsureSuccessStatusCode();

    public async Task PublishAsync(long id, bool published) =>
        (await _http.PutAsync($"api/blog/{id}/published?value={(published ? "true" : "false")}", null).ConfigureAwait(false)).EnsureSuccessStatusCode();

    /// <summary>Ids of the circles that may read the post.</summary>
    public async Task<List<long>> GetAclAsync(long postId) =>
        await _http.GetFromJsonAsync<List<long>>($"api/blog/{postId}/acl").ConfigureAwait(false) ?? [];

    public async Task SetAclAsync(long postId, IEnumerable<long> circleIds) =>
        (await _http.PutAsJsonAsync($"api/blog/{postId}/acl", circleIds.ToList()).ConfigureAwait(false)).EnsureSuccessStatusCode();

    public async Task<List<CircleDto>> GetCirclesAsync() =>
        await _http.GetFromJsonAsync<List<CircleDto>>("api/circles").ConfigureAwait(false) ?? [];

    public async Task AddCircleMemberAsync(long circleId, string userId) =>
        (await _http.PostAsync($"api/circles/{circleId}/members/{Uri.EscapeDataString(userId)}", null).ConfigureAwait(false)).EnsureSuccessStatusCode();

    public async Task<List<UserSummary>> SearchUsersAsync(string? query) =>
        await _http.GetFromJsonAsync<List<UserSummary>>("api/users?q=" + Uri.EscapeDataString(query ?? "")).ConfigureAwait(false) ?? [];
}
