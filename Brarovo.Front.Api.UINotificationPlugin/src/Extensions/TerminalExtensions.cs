using System;
using Brarovo.Front.Api.Data.Organization;

namespace Brarovo.Front.Api.UINotificationPlugin.Extensions
{
    internal static class TerminalExtensions
    {
        /// <summary>
        /// "Name (Address)", or null when the host cannot give the terminal's details.
        /// </summary>
        public static string? TryGetTerminalNameAndAddress(this Terminal terminal)
        {
            try
            {
                return $"{terminal.Name} ({terminal.Address})";
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
