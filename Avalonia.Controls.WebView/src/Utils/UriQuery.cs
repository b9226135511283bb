using System;
using System.Collections.Generic;

namespace Avalonia.Controls.Utils;

/// <summary>
/// Helpers for parsing URI queries.
/// </summary>
internal static class UriQuery
{
    /// <summary>
    /// Parses a query into a name/value map. Names and values are percent-decoded with
    /// <see cref="Uri.UnescapeDataString(string)"/>, <c>+</c> is left alone, and names that
    /// occur more than once are left out.
    /// </summary>
    public static IReadOnlyDictionary<string, string> Parse(Uri uri)
    {
        // Uri.Query throws on a relative URI, so relative URIs parse as an empty map.
        return Parse(uri.IsAbsoluteUri ? uri.Query : "");
    }

    public static IReadOnlyDictionary<string, string> Parse(string query)
    {
        var result = new Dictionary<string, string>(StringComparer.Ordinal);
        HashSet<string>? ambiguous = null;
        foreach (var (name, pair) in Split(query))
        {
            // The pair splits at its first '=', so "k=a=b" gives "a=b", and a pair with no '='
            // maps to "".
            var eq = pair.IndexOf('=');
            var value = eq < 0 ? "" : Uri.UnescapeDataString(pair[(eq + 1)..]);
            // Repeated names are only noted here and removed after the loop, so a third occurrence
            // cannot add the name back. "a=1&b=2&a=3" gives just b=2.
            if (!result.TryAdd(name, value))
            {
                (ambiguous ??= new HashSet<string>(StringComparer.Ordinal)).Add(name);
            }
        }
        if (ambiguous is not null)
        {
            foreach (var name in ambiguous)
            {
                result.Remove(name);
            }
        }
        return result;
    }

    /// <summary>Splits into <c>(name, "name=value")</c> pairs, stripping one leading <c>?</c>.</summary>
    public static IReadOnlyList<(string Name, string Pair)> Split(string query)
    {
        if (query.Length == 0)
        {
            return Array.Empty<(string, string)>();
        }
        if (query[0] == '?')
        {
            query = query[1..];
        }
        var result = new List<(string, string)>();
        foreach (var pair in query.Split('&'))
        {
            // Skips the empty segments left by "&&" or a trailing "&".
            if (pair.Length == 0)
            {
                continue;
            }
            var eq = pair.IndexOf('=');
            result.Add((Uri.UnescapeDataString(eq < 0 ? pair : pair[..eq]), pair));
        }
        return result;
    }
}
