/// <summary>
/// Method table of the native IWindowProvider that IWindowProviderNative hands out: the three
/// IUnknown slots, then the window pattern's methods in the interface's order.
/// </summary>
internal unsafe struct WindowProviderVtable
{
    public void* QueryInterface;
    public void* AddRef;
    public void* Release;
    public void* SetVisualState;
    public void* Close;
}
