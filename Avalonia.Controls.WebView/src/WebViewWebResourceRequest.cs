using System;
using System.Net.Http;
using Avalonia.Controls.Utils;

namespace Avalonia.Controls;

/// <summary>
/// A request made by the web content. Headers wraps the native headers and is only valid while the
/// event handler runs.
/// </summary>
internal sealed class WebViewWebResourceRequest
{
    public NativeHeadersCollection? Headers { get; init; }

    public HttpMethod? Method { get; init; }

    public Uri? Uri { get; init; }
}
