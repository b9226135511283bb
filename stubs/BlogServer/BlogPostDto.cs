// Stand-in for the blog server's own transfer types (Yavsc.Blogspot), shared by the stand-in server and PostIt.
namespace Yavsc.Blogspot;

/// <summary>A blog post as the server sends and takes it.</summary>
public class BlogPostDto
{
    public long Id { get; set; }
    public string Title { get; set; } = "";
    public string Content { get; set; } = "";
    public DateTime DateModified { get; set; }
    public string AuthorName { get; set; } = "";
    public bool IsPublished { get; set; }
}

/// <summary>A circle of the user: a named set of user ids that a post's ACL can grant.</summary>
public record CircleDto(long Id, string Name, List<string> MemberIds);
