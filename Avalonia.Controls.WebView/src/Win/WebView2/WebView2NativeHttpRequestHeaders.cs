using System.Collections.Generic;
using System.Runtime.InteropServices;
using Avalonia.Controls.Utils;
using Avalonia.Controls.Win.WebView2.Interop;

namespace Avalonia.Controls.Win.WebView2
{
    /// <summary>
    /// WebView2 request headers as INativeHttpRequestHeaders. WebView2 has no count or clear, so both
    /// walk the iterator.
    /// </summary>
    internal sealed class WebView2NativeHttpRequestHeaders(ICoreWebView2HttpRequestHeaders headers) : INativeHttpRequestHeaders
    {
        public bool Immutable => false;

        public bool TryClear()
        {
            var names = new List<string>();
            var iterator = GetIterator();
            for (var more = iterator.GetHasCurrentHeader(); more; more = iterator.MoveNext())
            {
                iterator.GetCurrentHeader(out var name, out _);
                if (name is not null)
                    names.Add(name);
            }
            foreach (var name in names)
            {
                if (!TryRemoveHeader(name))
                    return false;
            }
            return true;
        }

        public bool TryGetCount(out int count)
        {
            count = 0;
            var iterator = GetIterator();
            for (var more = iterator.GetHasCurrentHeader(); more; more = iterator.MoveNext())
                count++;
            return true;
        }

        public string? GetHeader(string name) => Contains(name) ? headers.GetHeader(name) : null;

        public bool Contains(string name) => headers.Contains(name) == (int)Win32Bool.True;

        public bool TrySetHeader(string name, string value)
        {
            try
            {
                headers.SetHeader(name, value);
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }

        public bool TryRemoveHeader(string name)
        {
            try
            {
                headers.RemoveHeader(name);
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }

        public INativeHttpHeadersCollectionIterator GetIterator() => new Iterator(headers.GetIterator());

        private sealed class Iterator(ICoreWebView2HttpHeadersCollectionIterator iterator) : INativeHttpHeadersCollectionIterator
        {
            public void GetCurrentHeader(out string? name, out string? value)
            {
                iterator.GetCurrentHeader(out var n, out var v);
                (name, value) = (n, v);
            }

            public bool GetHasCurrentHeader() => iterator.GetHasCurrentHeader() == (int)Win32Bool.True;

            public bool MoveNext() => iterator.MoveNext() == (int)Win32Bool.True;
        }
    }
}
