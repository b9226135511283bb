// Stand-in for the blog server that PostIt calls: an in-memory minimal API bound to 127.0.0.1
// (posts, search, publish, a post's ACL by circle, the user's circles and their members, user search).
namespace Yavsc.Blogspot;

/// <summary>A user as the server sends it (PostIt reads it as UserSummary).</summary>
public record UserDto(string Id, string UserName, string FullName, string Avatar, string Email);

public static class BlogServer
{
    public static void Main(string[] args) => Create(args).Run();

    /// <summary>
    /// Builds the server on 127.0.0.1; the port comes from the "port" setting (--port N, or the PORT
    /// environment variable), 5080 by default, 0 for any free port.
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls($"http://127.0.0.1:{builder.Configuration["port"] ?? "5080"}");
        var app = builder.Build();

        // The signed-in user (there is no sign-in here): author of new posts, owner of the circles.
        var users = new List<UserDto>
        {
            new("u1", "paul", "Paul Martin", "", "paul@example.org"),
            new("u2", "bob", " ", "", "bob@example.org"),
            new("u3", "alice", "Alice Durand", "", "alice@example.org"),
            new("u4", "carol", "Carol Petit", "", "carol@example.org"),
        };
        var circles = new List<CircleDto> { new(1, "Amis", ["u3"]), new(2, "Famille", []) };
        var posts = new List<BlogPostDto>();
        var acl = new Dictionary<long, HashSet<long>>();
        long nextId = 1;
        var gate = new object();
        BlogPostDto Add(string title, string content, bool published, DateTime at)
        {
            var p = new BlogPostDto { Id = nextId++, Title = title, Content = content, IsPublished = published, DateModified = at, AuthorName = users[0].FullName };
            posts.Add(p);
            acl[p.Id] = [];
            return p;
        }
        Add("Bienvenue", "Premier billet du blog.", true, DateTime.Now.AddDays(-2));
        Add("Second", "Un deuxième billet, pas encore publié.", false, DateTime.Now.AddDays(-1));
        Add("Notes de voyage", "Lyon, puis Marseille.", true, DateTime.Now);
        acl[1].Add(1);

        app.MapGet("/api/blog", (string? search) =>
        {
            lock (gate)
            {
                return posts.Where(p => string.IsNullOrEmpty(search) || p.Title.Contains(search, StringComparison.OrdinalIgnoreCase)).ToList();
            }
        });
        app.MapPost("/api/blog", (BlogPostDto dto) =>
        {
            lock (gate)
            {
                var p = Add(dto.Title, dto.Content, dto.IsPublished, DateTime.Now);
                return Results.Created($"/api/blog/{p.Id}", p);
            }
        });
        app.MapPut("/api/blog/{id:long}", (long id, BlogPostDto dto) =>
        {
            lock (gate)
            {
                var p = posts.Find(x => x.Id == id);
                if (p == null) return Results.NotFound();
                (p.Title, p.Content, p.DateModified) = (dto.Title, dto.Content, DateTime.Now);
                return Results.Ok(p);
            }
        });
        app.MapDelete("/api/blog/{id:long}", (long id) =>
        {
            lock (gate)
            {
                acl.Remove(id);
                return posts.RemoveAll(x => x.Id == id) > 0 ? Results.NoContent() : Results.NotFound();
            }
        });
        app.MapPut("/api/blog/{id:long}/published", (long id, bool value) =>
        {
            lock (gate)
            {
                var p = posts.Find(x => x.Id == id);
                if (p == null) return Results.NotFound();
                p.IsPublished = value;
                return Results.Ok(p);
            }
        });
        app.MapGet("/api/blog/{id:long}/acl", (long id) =>
        {
            lock (gate)
            {
                return acl.TryGetValue(id, out var ids) ? Results.Ok(ids.Order().ToList()) : Results.NotFound();
            }
        });
        app.MapPut("/api/blog/{id:long}/acl", (long id, List<long> circleIds) =>
        {
            lock (gate)
            {
                if (!acl.ContainsKey(id)) return Results.NotFound();
                if (circleIds.Any(c => !circles.Exists(x => x.Id == c))) return Results.BadRequest("unknown circle");
                acl[id] = [.. circleIds];
                return Results.NoContent();
            }
        });
        app.MapGet("/api/circles", () =>
        {
            lock (gate)
            {
                return circles.Select(c => c with { MemberIds = [.. c.MemberIds] }).ToList();
            }
        });
        app.MapPost("/api/circles/{id:long}/members/{userId}", (long id, string userId) =>
        {
            lock (gate)
            {
                var c = circles.Find(x => x.Id == id);
                if (c == null || !users.Exists(u => u.Id == userId)) return Results.NotFound();
                if (!c.MemberIds.Contains(userId)) c.MemberIds.Add(userId);
                return Results.NoContent();
            }
        });
        app.MapGet("/api/users", (string? q) =>
        {
            lock (gate)
            {
                return users.Where(u => string.IsNullOrWhiteSpace(q) || u.UserName.Contains(q, StringComparison.OrdinalIgnoreCase)
                    || u.FullName.Contains(q, StringComparison.OrdinalIgnoreCase) || u.Email.Contains(q, StringComparison.OrdinalIgnoreCase)).ToList();
            }
        });
        return app;
    }
}
