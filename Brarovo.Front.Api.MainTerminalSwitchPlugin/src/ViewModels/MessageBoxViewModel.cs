/*
 * View model for a message box with up to three buttons. The MessageBoxButtons value decides each
 * button's default caption, visibility and cancel role, and which DialogResult its command reports
 * through Accept. A non-empty custom text replaces only the caption, never the result.
 * DesignInstance supplies sample data for the designer.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin.ViewModels;

public partial class MessageBoxViewModel : ObservableObject
{
    /// <summary>
    /// Generated observable Header and Content properties raise change notifications for binding.
    /// </summary>
    [ObservableProperty]
    private string _header;
    [ObservableProperty]
    private string _content;

    /// <summary>
    /// The Lazy builds the design instance once, on first read.
    /// </summary>
    public static MessageBoxViewModel DesignInstance => _lazy.Value;
    private static readonly Lazy<MessageBoxViewModel> _lazy = new(GetDesignViewModel);

    private static MessageBoxViewModel GetDesignViewModel()
    {
        return new MessageBoxViewModel()
        {
            Content = "This is content for design time instance. This is very long long long long long long long long long long long long line",
            Header = "Just a header of the window",
            MessageBoxButtons = MessageBoxButtons.OK,
        };
    }

    /// <summary>
    /// Raised by each button command with the chosen result; the window listens to store it and
    /// close.
    /// </summary>
    public event Action<DialogResult?> Accept;

    /// <summary>
    /// Auto-properties with no change notification; the caption and visibility properties below are
    /// recomputed from them on each read.
    /// </summary>
    public MessageBoxButtons MessageBoxButtons { get; set; }
    public string CustomButtonLeftText { get; set; }
    public string CustomButtonMiddleText { get; set; }
    public string CustomButtonRightText { get; set; }

    /// <summary>
    /// Example: with YesNo and no custom text the left caption is the Yes label; with
    /// CustomButtonLeftText set, that text is used for any button set. An unlisted set gives an
    /// empty caption.
    /// </summary>
    public string ButtonLeftText => !string.IsNullOrEmpty(CustomButtonLeftText) ? CustomButtonLeftText : MessageBoxButtons switch
    {
        MessageBoxButtons.AbortRetryIgnore => "Прекратить",
        MessageBoxButtons.YesNo => "Да",
        MessageBoxButtons.YesNoCancel => "Да",
        MessageBoxButtons.RetryCancel => "Повторить",
        MessageBoxButtons.OK => "OK",
        MessageBoxButtons.OKCancel => "OK",
        _ => string.Empty
    };
    public string ButtonMiddleText => !string.IsNullOrEmpty(CustomButtonMiddleText) ? CustomButtonMiddleText : MessageBoxButtons switch
    {
        MessageBoxButtons.AbortRetryIgnore => "Повторить",
        MessageBoxButtons.YesNo => "Нет",
        MessageBoxButtons.YesNoCancel => "Нет",
        MessageBoxButtons.RetryCancel => "Отмена",
        MessageBoxButtons.OKCancel => "Отмена",
        _ => string.Empty
    };
    /// <summary>
    /// Only AbortRetryIgnore and YesNoCancel have a default right caption; other sets give empty
    /// unless custom text is set.
    /// </summary>
    public string ButtonRightText => !string.IsNullOrEmpty(CustomButtonRightText) ? CustomButtonRightText : MessageBoxButtons switch
    {
        MessageBoxButtons.AbortRetryIgnore => "Игнорировать",
        MessageBoxButtons.YesNoCancel => "Отмена",
        _ => string.Empty
    };

    /// <summary>
    /// The middle button is hidden only for OK and any unlisted value.
    /// </summary>
    public bool ButtonMiddleVisible => MessageBoxButtons switch
    {
        MessageBoxButtons.AbortRetryIgnore => true,
        MessageBoxButtons.YesNo => true,
        MessageBoxButtons.YesNoCancel => true,
        MessageBoxButtons.RetryCancel => true,
        MessageBoxButtons.OKCancel => true,
        _ => false
    };

    /// <summary>
    /// YesNo, RetryCancel and OKCancel give the cancel role to the middle button; YesNoCancel and
    /// AbortRetryIgnore give it to the right button instead.
    /// </summary>
    public bool ButtonMiddleIsCancel => MessageBoxButtons switch
    {
        MessageBoxButtons.AbortRetryIgnore => false,
        MessageBoxButtons.YesNo => true,
        MessageBoxButtons.YesNoCancel => false,
        MessageBoxButtons.RetryCancel => true,
        MessageBoxButtons.OKCancel => true,
        _ => false
    };

    public bool ButtonRightVisible => MessageBoxButtons switch
    {
        MessageBoxButtons.AbortRetryIgnore => true,
        MessageBoxButtons.YesNoCancel => true,
        _ => false
    };

    public bool ButtonRightIsCancel => MessageBoxButtons switch
    {
        MessageBoxButtons.AbortRetryIgnore => true,
        MessageBoxButtons.YesNoCancel => true,
        _ => false
    };


    [RelayCommand]
    private void ButtonLeftAction()
    {
        // The left button reports the first result of the set, for example Retry for RetryCancel;
        // an unlisted set reports None.
        DialogResult result = MessageBoxButtons switch
        {
            MessageBoxButtons.AbortRetryIgnore => DialogResult.Abort,
            MessageBoxButtons.YesNo => DialogResult.Yes,
            MessageBoxButtons.YesNoCancel => DialogResult.Yes,
            MessageBoxButtons.RetryCancel => DialogResult.Retry,
            MessageBoxButtons.OK => DialogResult.OK,
            MessageBoxButtons.OKCancel => DialogResult.OK,
            _ => DialogResult.None
        };

        Accept?.Invoke(result);
    }

    [RelayCommand]
    private void ButtonMiddleAction()
    {
        // The middle button reports the second result, for example Cancel for OKCancel.
        DialogResult result = MessageBoxButtons switch
        {
            MessageBoxButtons.AbortRetryIgnore => DialogResult.Retry,
            MessageBoxButtons.YesNo => DialogResult.No,
            MessageBoxButtons.YesNoCancel => DialogResult.No,
            MessageBoxButtons.RetryCancel => DialogResult.Cancel,
            MessageBoxButtons.OKCancel => DialogResult.Cancel,
            _ => DialogResult.None
        };

        Accept?.Invoke(result);
    }

    [RelayCommand]
    private void ButtonRightAction()
    {
        // The right button has a real result only for the two three-button sets; any other set
        // reports None.
        DialogResult result = MessageBoxButtons switch
        {
            MessageBoxButtons.AbortRetryIgnore => DialogResult.Ignore,
            MessageBoxButtons.YesNoCancel => DialogResult.Cancel,
            _ => DialogResult.None
        };

        Accept?.Invoke(result);
    }
}
