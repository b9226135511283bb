/*
 * Backs the page that lists the user's circles. LoadAsync replaces Circles with the server's list.
 * AddMemberAsync opens the add-member dialog for the selected circle, or asks the user to pick one
 * first. When the dialog is popped, CirclesPage reloads the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PostIt.Services;
using PostIt.Views;
using Yavsc.Blogspot;

namespace PostIt.ViewModels;

/// <summary>
/// CirclesPage ("Mes cercles"): the user's circles; adds a member to the selected one through
/// AddCircleMemberDialog.
/// </summary>
public class CirclesViewModel : ViewModelBase
{
    private readonly BlogApi _api;
    private CircleDto? _selectedCircle;
    private string? _statusText;

    public CirclesViewModel(BlogApi api)
    {
        _api = api;
    }

    public ObservableCollection<CircleDto> Circles { get; } = [];

    public CircleDto? SelectedCircle { get => _selectedCircle; set => Set(ref _selectedCircle, value); }

    public string? StatusText { get => _statusText; set => Set(ref _statusText, value); }

    public async Task LoadAsync()
    {
        try
        {
            // The list is replaced only after the fetch succeeds; on error the old rows remain and
            // the message is shown.
            var circles = await _api.GetCirclesAsync();
            Circles.Clear();
            foreach (var circle in circles)
            {
                Circles.Add(circle);
            }
        }
        catch (Exception e)
        {
            StatusText = $"Erreur serveur : {e.Message}";
        }
    }

    public async Task AddMemberAsync()
    {
        if (SelectedCircle is { } circle)
        {
            // The dialog shares this BlogApi and receives the chosen circle, which stays fixed for
            // its whole life.
            await PushAsync(new AddCircleMemberDialog { DataContext = new AddCircleMemberDialogViewModel(_api, circle) });
        }
        else
        {
            StatusText = "Choisissez un cercle";
        }
    }
}
