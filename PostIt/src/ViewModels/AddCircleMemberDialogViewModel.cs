/*
 * Backs a dialog that searches users and adds the selected one to a fixed circle. SearchAsync
 * replaces SearchResults with the server's matches and reports their count. AddAsync posts the
 * selected user to the circle given at construction. CloseAsync pops the dialog from App's page
 * stack.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PostIt.Services;
using Yavsc.Blogspot;

namespace PostIt.ViewModels;

/// <summary>
/// AddCircleMemberDialog: finds users on the server and adds the chosen one to the circle the
/// dialog was opened for.
/// </summary>
public class AddCircleMemberDialogViewModel : ViewModelBase
{
    private readonly BlogApi _api;
    private readonly CircleDto _circle;
    private bool _isLoading;
    private string? _searchQuery;
    private UserSummary? _selectedMember;
    private string? _statusText;

    public AddCircleMemberDialogViewModel(BlogApi api, CircleDto circle)
    {
        _api = api;
        _circle = circle;
    }

    public bool IsLoading { get => _isLoading; private set => Set(ref _isLoading, value); }

    public string? SearchQuery { get => _searchQuery; set => Set(ref _searchQuery, value); }

    public ObservableCollection<UserSummary> SearchResults { get; } = [];

    public UserSummary? SelectedMember { get => _selectedMember; set => Set(ref _selectedMember, value); }

    public string? StatusText { get => _statusText; set => Set(ref _statusText, value); }

    public async Task SearchAsync()
    {
        // Stays true for the whole request; the finally block clears it even when the request
        // fails.
        IsLoading = true;
        try
        {
            // A null query is sent as an empty search term.
            var users = await _api.SearchUsersAsync(SearchQuery);
            // Cleared only after a successful fetch, so an error keeps the earlier results.
            SearchResults.Clear();
            foreach (var user in users)
            {
                SearchResults.Add(user);
            }

            // For example, 0 users gives "0 résultat(s)".
            StatusText = $"{users.Count} résultat(s)";
        }
        catch (Exception e)
        {
            StatusText = $"Erreur serveur : {e.Message}";
        }
        finally
        {
            IsLoading = false;
        }
    }

    public async Task AddAsync()
    {
        // With nothing selected, AddAsync returns without a request or any message.
        if (SelectedMember is not { } user)
        {
            return;
        }

        try
        {
            await _api.AddCircleMemberAsync(_circle.Id, user.Id);
            StatusText = $"{user.DisplayName} ajouté à {_circle.Name}";
        }
        catch (Exception e)
        {
            StatusText = $"Erreur serveur : {e.Message}";
        }
    }

    public Task CloseAsync() => GoBackAsync();
}
