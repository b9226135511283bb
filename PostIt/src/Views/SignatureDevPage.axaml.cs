using Avalonia.Controls;

namespace PostIt.Views;

/// <summary>
/// Signature dev panel, opened from MainPage; the navigation bar's back button leaves it.
/// </summary>
public partial class SignatureDevPage : ContentPage
{
    public SignatureDevPage()
    {
        InitializeComponent();
    }
}
