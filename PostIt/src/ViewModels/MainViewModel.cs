using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Threading;
using PostIt.Services;
using PostIt.Views;
using Yavsc.Blogspot;

namespace PostIt.ViewModels;

/// <summary>
/// MainPage: the posts, the editor of the selected (or a new) post, and the pages it opens.
/// </summary>
public class MainViewModel : ViewModelBase
{
    private readonly BlogApi _api;
    private bool _isLoaded;
    private BlogPostDto? _selectedPost;
    private string? _title;
    private string? _content;
    private bool _isPublished;
    private string? _statusMessage;

    public MainViewModel(BlogApi api)
    {
        _api = api;
    }

    public ObservableCollection<BlogPostDto> Posts { get; } = [];

    /// <summary>True once the posts have been fetched.</summary>
    public bool IsLoaded { get => _isLoaded; private set => Set(ref _isLoaded, value); }

    /// <summary>Selecting a post fills the editor with it; none selected, Save creates a post.</summary>
    public BlogPostDto? SelectedPost
    {
        get => _selectedPost;
        set
        {
            if (Set(ref _selectedPost, value) && value != null)
            {
                Title = value.Title;
                Content = value.Content;
                IsPublished = value.IsPublished;
            }
        }
    }

    public string? Title { get => _title; set => Set(ref _title, value); }

    public string? Content { get => _content; set => Set(ref _content, value); }

    public bool IsPublished { get => _isPublished; set => Set(ref _isPublished, value); }

    public string? StatusMessage { get => _statusMessage; set => Set(ref _statusMessage, value); }

    /// <summary>
    /// Fetches all posts. It does not resume on the UI thread: the result or the failure is posted
    /// back to it.
    /// </summary>
    public Task RefreshAsync() => LoadAsync(null, SelectedPost?.Id);

    /// <summary>Filter: the posts whose title holds the Title box's text.</summary>
    public Task SearchAsync() => LoadAsync(Title, SelectedPost?.Id);

    private async Task LoadAsync(string? search, long? keep)
    {
        try
        {
            var posts = await _api.GetPostsAsync(search).ConfigureAwait(false);
            Dispatcher.UIThread.Post(() =>
            {
                Posts.Clear();
                foreach (var post in posts)
                {
                    Posts.Add(post);
                }

                SelectedPost = Posts.FirstOrDefault(p => p.Id == keep);
                IsLoaded = true;
                StatusMessage = $"{posts.Count} posts";
            });
        }
        catch (Exception e)
        {
            Dispatcher.UIThread.Post(() => StatusMessage = $"Server error: {e.Message}");
        }
    }

    /// <summary>Creates a post when none is selected, else updates the selected one.</summary>
    public async Task SaveAsync()
    {
        var post = new BlogPostDto { Id = SelectedPost?.Id ?? 0, Title = Title ?? "", Content = Content ?? "", IsPublished = IsPublished };
        if (await TryAsync(async () =>
            {
                if (post.Id == 0)
                {
                    post = await _api.CreatePostAsync(post);
                }
                else
                {
                    await _api.UpdatePostAsync(post);
                }
            }))
        {
            await LoadAsync(null, post.Id);
        }
    }

    public async Task DeleteAsync()
    {
        if (SelectedPost is { } post && await TryAsync(() => _api.DeletePostAsync(post.Id)))
        {
            await RefreshAsync();
        }
    }

    /// <summary>Runs after the CheckBox has flipped IsPublished: sends it for the selected post.</summary>
    public async Task TogglePublishAsync()
    {
        if (SelectedPost is { } post && await TryAsync(() => _api.PublishAsync(post.Id, IsPublished)))
        {
            post.IsPublished = IsPublished;
            StatusMessage = IsPublished ? "Published" : "Unpublished";
        }
    }

    public async Task ManageAclAsync()
    {
        if (SelectedPost is { } post)
        {
            await PushAsync(new AclPage { DataContext = new AclViewModel(_api, post) });
        }
        else
        {
            StatusMessage = "Select a post first";
        }
    }

    public Task OpenCirclesAsync() => PushAsync(new CirclesPage { DataContext = new CirclesViewModel(_api) });

    public Task OpenSignatureDevAsync() => PushAsync(new SignatureDevPage());

    private async Task<bool> TryAsync(Func<Task> job)
    {
        try
        {
            await job();
            return true;
        }
        catch (Exception e)
        {
            StatusMessage = $"Server error: {e.Message}";
            return false;
        }
    }
}
