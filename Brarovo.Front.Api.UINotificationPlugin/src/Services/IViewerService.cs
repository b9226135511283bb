using System.Collections.Generic;
using System.Threading;
using Brarovo.Front.Api.UINotificationPlugin.UI;

namespace Brarovo.Front.Api.UINotificationPlugin.Services
{
    internal interface IViewerService
    {
        /// <summary>
        /// Blocks the caller until the dialog closes; cancelling the token closes it with None. The
        /// texts are optional and replace the mode's default captions.
        /// </summary>
        MessageBoxResult ShowMessageBox(
            nint parentHandle,
            string header,
            string content,
            MessageBoxButtonsMode messageBoxButtonsMode,
            CancellationToken token,
            IEnumerable<CustomButton>? customButtons = null,
            string? leftButtonCustomText = null,
            string? middleButtonCustomText = null,
            string? rightButtonCustomText = null);
    }
}
