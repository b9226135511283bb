// Stand-in base for the objects of the macOS side: what MicroCom needs to hand a managed object to
// the part as a COM pointer (its shadow), with nothing to release.
using MicroCom.Runtime;

namespace MacOS.Stubs
{
    internal abstract class NativeObject : IMicroComShadowContainer, IUnknown
    {
        public MicroComShadow Shadow { get; set; }

        public void OnReferencedFromNative()
        {
        }

        public void OnUnreferencedFromNative()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
