namespace Brarovo.Front.Api.UINotificationPlugin.Localization.Resoures
{
    /// <summary>
    /// Texts of the main-terminal dialogs, in the language of the dialog's button captions.
    /// </summary>
    internal static class DialogResources
    {
        public const string Diagnostic = "Диагностика";

        public const string MainTerminalNotAccessible = "Нет связи с главной кассой {0}.";

        public const string StandbyNotConfigured = "Резервная касса не настроена.";

        public const string QuestionToAssign = "Назначить главной кассой {0}?";

        public const string Close = "Закрыть";
    }
}
