/*
 * Carries a dialog's outcome: the DialogResult chosen and, for a custom button, the pressed
 * CustomButton with its Id and Content.
 */
using System;

namespace Brarovo.Front.Api.UINotificationPlugin.UI
{
    internal class CustomButton
    {
        public Guid Id { get; init; }

        public string Content { get; init; }
        
        public CustomButton()
        {
        }
    }
    
    internal class MessageBoxResult
    {
        public DialogResult DialogResult { get; set; }
        
        public CustomButton? PressedButton { get; set; }
        
        public MessageBoxResult()
        {
        }
    }
}
