/*
 * Backs a message box view. It derives the label, visibility and cancel role of up to three
 * standard buttons from MessageBoxButtonsMode, and turns each press into an Accept event carrying
 * a DialogResult. Custom button presses arrive as CustomButtonMessage through the shared
 * WeakReferenceMessenger; Configure registers for them and Dispose unregisters. A lazily built
 * static instance supplies sample header and content.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Brarovo.Front.Api.UINotificationPlugin.UI;
using Brarovo.Front.Api.UINotificationPlugin.UI.Messages;

namespace Brarovo.Front.Api.UINotificationPlugin.ViewModels
{
    internal partial class MessageBoxViewModel : ObservableObject, IRecipient<CustomButtonMessage>, IDisposable
    {
        /// <summary>
        /// Built on the first access to DesignInstance and shared after that. It is never
        /// configured, so it receives no messages.
        /// </summary>
        private static readonly Lazy<MessageBoxViewModel> _lazy = new Lazy<MessageBoxViewModel>(GetDesignViewModel);

        public static MessageBoxViewModel DesignInstance => _lazy.Value;

        private static MessageBoxViewModel GetDesignViewModel() =>
            new MessageBoxViewModel
            {
                Content = "This is content for design time instance. This is very long long long long long long long long long long long long line",
                Header = "Just a header of the window",
                MessageBoxButtonsMode = MessageBoxButtonsMode.OK,
            };

        /// <summary>
        /// The ObservableProperty generator creates Header and Content properties that raise change
        /// notifications.
        /// </summary>
        [ObservableProperty]
        private string? _header;

        [ObservableProperty]
        private string? _content;

        /// <summary>
        /// Raised with the chosen result, plus the pressed CustomButton only for custom buttons;
        /// with no subscriber, a press has no effect.
        /// </summary>
        public event Action<DialogResult, CustomButton?>? Accept;

        /// <summary>
        /// Setting this raises no change notification, either for itself or for the button
        /// properties derived from it.
        /// </summary>
        public MessageBoxButtonsMode MessageBoxButtonsMode { get; set; }
        
        /// <summary>
        /// Receive checks this list to decide whether a custom button press belongs to this dialog.
        /// </summary>
        public ObservableCollection<CustomButtonViewModel> CustomButtons { get; set; }
        
        /// <summary>
        /// Non-empty text replaces the mode's default label at that position; null or empty keeps
        /// the default.
        /// </summary>
        public string? LeftButtonCustomText { get; set; }
        
        public string? MiddleButtonCustomText { get; set; }
        
        public string? RightButtonCustomText { get; set; }

        /// <summary>
        /// Custom mode counts as showing only custom buttons when at least one exists; Custom with
        /// an empty list gives false.
        /// </summary>
        public bool OnlyCustomButtonsVisible => MessageBoxButtonsMode == MessageBoxButtonsMode.Custom && CustomButtons.Count > 0;

        /// <summary>
        /// Example: in YesNo mode with LeftButtonCustomText null, the YesNo literal is shown; with
        /// a close text set, as in the terminal-switch dialog, that text wins. Modes not listed get
        /// an empty label.
        /// </summary>
        public string ButtonLeftText =>
            string.IsNullOrEmpty(LeftButtonCustomText)
                ? MessageBoxButtonsMode switch
                {
                    MessageBoxButtonsMode.AbortRetryIgnore => "Прекратить",
                    MessageBoxButtonsMode.OK => "OK",
                    MessageBoxButtonsMode.OKCancel => "OK",
                    MessageBoxButtonsMode.RetryCancel => "Повторить",
                    MessageBoxButtonsMode.YesNo => "Да",
                    MessageBoxButtonsMode.YesNoCancel => "Да",
                    _ => string.Empty,
                }
                : LeftButtonCustomText;

        public string ButtonMiddleText =>
            string.IsNullOrEmpty(MiddleButtonCustomText)
                ? MessageBoxButtonsMode switch
                {
                    MessageBoxButtonsMode.AbortRetryIgnore => "Повторить",
                    MessageBoxButtonsMode.OKCancel => "Отмена",
                    MessageBoxButtonsMode.RetryCancel => "Отмена",
                    MessageBoxButtonsMode.YesNo => "Нет",
                    MessageBoxButtonsMode.YesNoCancel => "Нет",
                    _ => string.Empty,
                }
                : MiddleButtonCustomText;

        /// <summary>
        /// Hidden for OK and for any mode not listed, such as Custom; the left button has no
        /// visibility switch here.
        /// </summary>
        public bool ButtonMiddleVisible =>
            MessageBoxButtonsMode
                is MessageBoxButtonsMode.AbortRetryIgnore
                or MessageBoxButtonsMode.OKCancel
                or MessageBoxButtonsMode.RetryCancel
                or MessageBoxButtonsMode.YesNo
                or MessageBoxButtonsMode.YesNoCancel;

        /// <summary>
        /// Together with ButtonRightIsCancel, this marks at most one cancel button per mode, and
        /// the left button is never one.
        /// </summary>
        public bool ButtonMiddleIsCancel =>
            MessageBoxButtonsMode switch
            {
                MessageBoxButtonsMode.AbortRetryIgnore => false,
                MessageBoxButtonsMode.OK => false,
                MessageBoxButtonsMode.OKCancel => true,
                MessageBoxButtonsMode.RetryCancel => true,
                MessageBoxButtonsMode.YesNo => true, // Кнопка "Нет" является отменой.
                MessageBoxButtonsMode.YesNoCancel => false,
                _ => false,
            };

        public string ButtonRightText =>
            string.IsNullOrEmpty(RightButtonCustomText)
                ? MessageBoxButtonsMode switch
                {
                    MessageBoxButtonsMode.AbortRetryIgnore => "Игнорировать",
                    MessageBoxButtonsMode.YesNoCancel => "Отмена",
                    _ => string.Empty,
                }
                : RightButtonCustomText;

        public bool ButtonRightVisible =>
            MessageBoxButtonsMode is MessageBoxButtonsMode.AbortRetryIgnore or MessageBoxButtonsMode.YesNoCancel;

        /// <summary>
        /// True for AbortRetryIgnore and YesNoCancel, the two modes where the right button is
        /// visible.
        /// </summary>
        public bool ButtonRightIsCancel =>
            MessageBoxButtonsMode switch
            {
                MessageBoxButtonsMode.AbortRetryIgnore => true, // Кнопка "Игнорировать" является отменой.
                MessageBoxButtonsMode.OK => false,
                MessageBoxButtonsMode.OKCancel => false,
                MessageBoxButtonsMode.RetryCancel => false,
                MessageBoxButtonsMode.YesNo => false,
                MessageBoxButtonsMode.YesNoCancel => true,
                _ => false,
            };

        /// <summary>
        /// Registers for every IRecipient interface the class implements, here CustomButtonMessage;
        /// without this call Receive is never invoked. The messenger holds the instance only
        /// weakly.
        /// </summary>
        public void Configure()
        {
            WeakReferenceMessenger.Default.RegisterAll(this);
        }

        [RelayCommand]
        private void ButtonLeftAction()
        {
            // Maps the left button to the mode's first choice, for example YesNo gives Yes;
            // unmapped modes such as Custom send None.
            var result = MessageBoxButtonsMode switch
            {
                MessageBoxButtonsMode.AbortRetryIgnore => DialogResult.Abort,
                MessageBoxButtonsMode.OK => DialogResult.OK,
                MessageBoxButtonsMode.OKCancel => DialogResult.OK,
                MessageBoxButtonsMode.RetryCancel => DialogResult.Retry,
                MessageBoxButtonsMode.YesNo => DialogResult.Yes,
                MessageBoxButtonsMode.YesNoCancel => DialogResult.Yes,
                _ => DialogResult.None,
            };

            Accept?.Invoke(result, null);
        }

        [RelayCommand]
        private void ButtonMiddleAction()
        {
            // OK has no middle button, so it and other unmapped modes send None.
            var result = MessageBoxButtonsMode switch
            {
                MessageBoxButtonsMode.AbortRetryIgnore => DialogResult.Retry,
                MessageBoxButtonsMode.OKCancel => DialogResult.Cancel,
                MessageBoxButtonsMode.RetryCancel => DialogResult.Cancel,
                MessageBoxButtonsMode.YesNo => DialogResult.No,
                MessageBoxButtonsMode.YesNoCancel => DialogResult.No,
                _ => DialogResult.None,
            };

            Accept?.Invoke(result, null);
        }

        [RelayCommand]
        private void ButtonRightAction()
        {
            // Only the two three-button modes map the right button; every other mode sends None.
            var result = MessageBoxButtonsMode switch
            {
                MessageBoxButtonsMode.AbortRetryIgnore => DialogResult.Ignore,
                MessageBoxButtonsMode.YesNoCancel => DialogResult.Cancel,
                _ => DialogResult.None,
            };

            Accept?.Invoke(result, null);
        }

        /// <summary>
        /// Any custom button pressed anywhere is sent through the shared messenger, so every
        /// registered dialog receives it; only the dialog that shows the button raises Accept with
        /// Custom.
        /// </summary>
        public void Receive(CustomButtonMessage message)
        {
            // A null CustomButtons counts as no match, so the message is ignored.
            if (CustomButtons?.Contains(message.CustomButtonViewModel) == true)
                Accept?.Invoke(DialogResult.Custom, message.CustomButtonViewModel.BaseCustomButton);
        }

        public void Dispose()
        {
            // After this call, custom button presses no longer reach this dialog.
            WeakReferenceMessenger.Default.UnregisterAll(this);
        }
    }
}
