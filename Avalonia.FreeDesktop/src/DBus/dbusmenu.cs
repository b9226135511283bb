/*
 * Declares the four properties of a dbusmenu object: an enum naming them and an interface giving
 * their typed values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Tmds.DBus.Protocol;

namespace Avalonia.FreeDesktop.DBus
{
    internal enum dbusmenuProperty
    {
        UnknownProperty,
        Version,
        TextDirection,
        Status,
        IconThemePath
    }

    internal interface IdbusmenuProperties
    {
        uint Version { get; }
        string TextDirection { get; }
        string Status { get; }
        string[] IconThemePath { get; }
    }
}
