/*
 * Backs the page that lets the user choose which circles may read a post. LoadAsync fetches all
 * circles and the post's ACL, then rebuilds Circles with one CircleGrant per circle. SaveAsync
 * sends the Ids of the checked circles back to the server.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PostIt.Services;
using Yavsc.Blogspot;

namespace PostIt.ViewModels;

/// <summary>A circle and whether it may read the post.</summary>
public sealed class CircleGrant
{
    public required CircleDto Circle { get; init; }

    public bool IsGranted { get; set; }
}

/// <summary>
/// AclPage: which of the user's circles may read the post; Save sends that to the server.
/// </summary>
public class AclViewModel : ViewModelBase
{
    private readonly BlogApi _api;
    private string? _statusText;

    public AclViewModel(BlogApi api, BlogPostDto post)
    {
        _api = api;
        Post = post;
    }

    public BlogPostDto Post { get; }

    public ObservableCollection<CircleGrant> Circles { get; } = [];

    public string? StatusText { get => _statusText; set => Set(ref _statusText, value); }

    public async Task LoadAsync()
    {
        try
        {
            // Both fetches complete before Clear, so a failure keeps the rows already shown.
            var circles = await _api.GetCirclesAsync();
            var granted = await _api.GetAclAsync(Post.Id);
            Circles.Clear();
            foreach (var circle in circles)
            {
                // For example, if the ACL holds [3], only the circle with Id 3 starts checked.
                Circles.Add(new CircleGrant { Circle = circle, IsGranted = granted.Contains(circle.Id) });
            }
        }
        catch (Exception e)
        {
            StatusText = $"Erreur serveur : {e.Message}";
        }
    }

    public async Task SaveAsync()
    {
        try
        {
            // Only checked circles are sent; with none checked an empty list is sent.
            await _api.SetAclAsync(Post.Id, Circles.Where(c => c.IsGranted).Select(c => c.Circle.Id));
            StatusText = "ACL enregistrée";
        }
        catch (Exception e)
        {
            StatusText = $"Erreur serveur : {e.Message}";
        }
    }
}
