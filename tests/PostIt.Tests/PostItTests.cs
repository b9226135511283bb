/*
 * Drives the blog client's Avalonia UI headlessly. Each MainPageTests or CirclesTests case opens a
 * Session, which starts the app against its server with the posts loaded, then types, clicks and
 * waits through the session much as a user would. Results are checked both on the view models the
 * pages are bound to and on the server itself, through s.Server or s.PostAsync, so a change counts
 * only once it has reached the server. Session.Until polls because loading and saving finish
 * asynchronously after a click. Two tests stand apart: one shows the root against a server that
 * never answers, and one checks how the server address is chosen.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using PostIt.Services;
using PostIt.ViewModels;
using PostIt.Views;

namespace PostIt.Tests;

public class MainPageTests
{
    [AvaloniaFact]
    public async Task Start_shows_MainPage_with_the_posts_loaded()
    {
        await using var s = await Session.StartAsync();
        Assert.IsType<MainPage>(Assert.Single(s.Nav.NavigationStack));
        Assert.True(s.Vm.IsLoaded);
        // The seeded posts in server order. The ListBox then shows one item per post.
        Assert.Equal(["Bienvenue", "Second", "Notes de voyage"], s.Vm.Posts.Select(p => p.Title));
        Assert.Equal("3 posts", s.Vm.StatusMessage);
        Assert.Equal(3, s.Find<ListBox>(_ => true).ItemCount);
    }

    [AvaloniaFact]
    public void Showing_MainPage_does_not_wait_for_the_server()
    {
        // A server that takes the connection and never answers.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 takes a free port, and LocalEndpoint gives the actual address passed with
        // --server.
        silent.Start();
        var nav = ((App)Application.Current!).CreateRoot(["--server", $"http://{silent.LocalEndpoint}"]);
        var window = new Window { Content = nav };
        var clock = Stopwatch.StartNew();
        // Show plus one RunJobs must return well within 10 s even though the fetch never
        // completes, so loading must not block the UI thread.
        window.Show();
        Dispatcher.UIThread.RunJobs();
        Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), $"the UI thread waited {clock.Elapsed}");
        // The posts are still unloaded after the page is shown.
        Assert.False(((MainViewModel)nav.NavigationStack[0].DataContext!).IsLoaded);
        window.Close();
        silent.Stop();
    }

    [AvaloniaFact]
    public async Task Refresh_fetches_the_posts_again()
    {
        await using var s = await Session.StartAsync();
        // The post is created directly on the server, so the list shows it only after Refresh
        // fetches again.
        await s.Server.CreatePostAsync(new() { Title = "Added elsewhere" });
        s.ClickButton("Refresh");
        await Session.Until(() => s.Find<ListBox>(_ => true).ItemCount == 4);
        Assert.Equal("Added elsewhere", s.Vm.Posts[3].Title);
    }

    [AvaloniaFact]
    public async Task Selecting_a_post_fills_the_editor()
    {
        await using var s = await Session.StartAsync();
        // Clicking the title in the list selects the post and fills the editor fields.
        s.ClickText("Second");
        Assert.Equal("Second", s.Find<TextBox>(t => t.PlaceholderText == "Title").Text);
        Assert.Equal("Un deuxième billet, pas encore publié.", s.Vm.Content);
        Assert.False(s.Find<CheckBox>(c => Equals(c.Content, "Publié")).IsChecked);
    }

    [AvaloniaFact]
    public async Task Save_creates_a_post_then_updates_it()
    {
        await using var s = await Session.StartAsync();
        // Type finds a TextBox by its placeholder text.
        s.Type("Title", "Nouveau");
        s.Type("Write something here !", "Corps");
        s.ClickButton("Save");
        // The first Save creates a fourth post and selects it.
        await Session.Until(() => s.Vm.Posts.Count == 4 && s.Vm.SelectedPost?.Title == "Nouveau");
        Assert.Equal("Corps", (await s.PostAsync("Nouveau"))!.Content);

        // Saving again with that post selected updates it rather than adding one: the server still
        // has four posts, and none keeps the old title.
        s.Type("Title", "Nouveau titre");
        s.ClickButton("Save");
        await Session.Until(() => s.Vm.Posts.Any(p => p.Title == "Nouveau titre"));
        var posts = await s.Server.GetPostsAsync();
        Assert.Equal(4, posts.Count);
        Assert.Null(await s.PostAsync("Nouveau"));
    }

    [AvaloniaFact]
    public async Task Delete_removes_the_selected_post()
    {
        await using var s = await Session.StartAsync();
        s.ClickText("Second");
        s.ClickButton("Delete");
        await Session.Until(() => s.Vm.Posts.Count == 2);
        Assert.Null(await s.PostAsync("Second"));
    }

    [AvaloniaFact]
    public async Task Filter_keeps_the_posts_whose_title_holds_the_Title_text()
    {
        await using var s = await Session.StartAsync();
        // sec matches Second only if case is ignored, because the title holds Sec. None of the
        // other two titles contains it.
        s.Type("Title", "sec");
        s.ClickButton("Filter");
        await Session.Until(() => s.Vm.Posts.Count == 1);
        Assert.Equal("Second", s.Vm.Posts[0].Title);
    }

    [AvaloniaFact]
    public async Task Publish_toggle_reaches_the_server()
    {
        await using var s = await Session.StartAsync();
        s.ClickText("Second");
        s.Click<CheckBox>(c => Equals(c.Content, "Publié"));
        // Waits for the status set after the toggle, then checks the flag on the server.
        await Session.Until(() => s.Vm.StatusMessage == "Published");
        Assert.True((await s.PostAsync("Second"))!.IsPublished);
    }

    [AvaloniaFact]
    public async Task Acl_grants_a_circle_on_the_server()
    {
        await using var s = await Session.StartAsync();
        s.ClickText("Second");
        s.ClickButton("ACL");
        // The ACL page for the selected post counts as ready once its two circles have loaded.
        await Session.Until(() => s.Nav.CurrentPage is AclPage { DataContext: AclViewModel { Circles.Count: 2 } });
        s.Click<CheckBox>(c => Equals(c.Content, "Famille"));
        s.ClickButton("Enregistrer");
        await Session.Until(() => ((AclViewModel)s.Nav.CurrentPage!.DataContext!).StatusText == "ACL enregistrée");
        // The server's ACL then holds exactly one circle id.
        Assert.Equal([2L], await s.Server.GetAclAsync(2));
    }

    [AvaloniaFact]
    public async Task Signature_dev_page_opens_and_goes_back()
    {
        await using var s = await Session.StartAsync();
        s.ClickButton("[DEV] Signature");
        await Session.Until(() => s.Nav.CurrentPage is SignatureDevPage);
        s.Find<TextBlock>(t => t.Text!.StartsWith("Signature dev panel"));
        // The back button is the one whose templated parent is the navigation control, not any
        // button on the page.
        s.Click<Button>(b => b.TemplatedParent == s.Nav);
        await Session.Until(() => s.Nav.CurrentPage is MainPage);
    }

    [AvaloniaFact]
    public async Task Server_down_is_told_in_the_status_and_the_app_runs_on()
    {
        // With the server down the session still starts. The failure shows only in the status
        // text, and navigation keeps working.
        await using var s = await Session.StartAsync(serverUp: false);
        Assert.False(s.Vm.IsLoaded);
        Assert.StartsWith("Server error: ", s.Vm.StatusMessage);
        s.ClickButton("[DEV] Signature");
        await Session.Until(() => s.Nav.CurrentPage is SignatureDevPage);
    }

    [Fact]
    public void Server_address_comes_from_the_argument_then_the_environment_then_the_default()
    {
        // The --server argument wins over POSTIT_SERVER. The variable is cleared in finally, so
        // the default case and later tests never see it. Uri adds the trailing slash to the
        // expected strings.
        Environment.SetEnvironmentVariable("POSTIT_SERVER", "http://localhost:6001");
        try
        {
            Assert.Equal("http://localhost:6002/", BlogApi.ServerAddress(["--server", "http://localhost:6002"]).ToString());
            Assert.Equal("http://localhost:6001/", BlogApi.ServerAddress([]).ToString());
        }
        finally
        {
            Environment.SetEnvironmentVariable("POSTIT_SERVER", null);
        }

        // With null arguments and no variable the default is used. The comparison requires
        // DefaultServer to be written already in Uri's normalised form.
        Assert.Equal(BlogApi.DefaultServer, BlogApi.ServerAddress(null).ToString());
    }
}

public class CirclesTests
{
    /// <summary>
    /// Opens the circles page, waits for both circles, selects Famille and opens the add-member
    /// dialog, leaving three pages on the stack.
    /// </summary>
    private static async Task<Session> OpenDialogAsync()
    {
        var s = await Session.StartAsync();
        s.ClickButton("Mes cercles");
        await Session.Until(() => s.Nav.CurrentPage is CirclesPage { DataContext: CirclesViewModel { Circles.Count: 2 } });
        s.ClickText("Famille");
        s.ClickButton("Ajouter un membre");
        await Session.Until(() => s.Nav.CurrentPage is AddCircleMemberDialog);
        return s;
    }

    /// <summary>
    /// Searches in the open dialog and waits until there are results and loading has ended.
    /// </summary>
    private static async Task<AddCircleMemberDialogViewModel> SearchAsync(Session s, string query)
    {
        var vm = ((AddCircleMemberDialog)s.Nav.CurrentPage!).ViewModel!;
        s.Type("Nom ou email d'un utilisateur Yavsc...", query);
        s.ClickButton("Rechercher");
        await Session.Until(() => vm.SearchResults.Count > 0 && !vm.IsLoading);
        return vm;
    }

    [AvaloniaFact]
    public async Task Circles_page_opens_the_add_member_dialog()
    {
        await using var s = await OpenDialogAsync();
        Assert.Equal(3, s.Nav.StackDepth);
        // Add stays disabled while no search result is selected.
        Assert.False(s.Find<Button>(b => Equals(b.Content, "Ajouter")).IsEnabled);
    }

    [AvaloniaFact]
    public async Task Dialog_search_shows_the_user_name_for_a_blank_full_name()
    {
        await using var s = await OpenDialogAsync();
        var vm = await SearchAsync(s, "bob");
        // The only hit for bob is user u2, whose full name is blank, so the list shows the user
        // name instead.
        Assert.Equal("u2", Assert.Single(vm.SearchResults).Id);
        s.Find<TextBlock>(t => t.Text == "bob");
        Assert.Equal("1 résultat(s)", vm.StatusText);
    }

    [AvaloniaFact]
    public async Task Dialog_add_puts_the_user_in_the_circle()
    {
        await using var s = await OpenDialogAsync();
        var vm = await SearchAsync(s, "carol");
        s.ClickText("Carol Petit");
        s.ClickButton("Ajouter");
        await Session.Until(() => vm.StatusText == "Carol Petit ajouté à Famille");
        // On the server Famille then holds only u4.
        Assert.Equal(["u4"], (await s.Server.GetCirclesAsync()).Single(c => c.Name == "Famille").MemberIds);
    }

    [AvaloniaFact]
    public async Task Dialog_close_goes_back_to_the_circles()
    {
        await using var s = await OpenDialogAsync();
        s.ClickButton("Fermer");
        await Session.Until(() => s.Nav.CurrentPage is CirclesPage);
        // Close pops the dialog, leaving the main and circles pages.
        Assert.Equal(2, s.Nav.StackDepth);
    }
}
