// Stand-in for UnityEngine (Unity engine): the Mono runtime Unity ships carries the legacy code
// pages (GB2312 and others that the game's text conversions ask for by name); on .NET they are
// registered when the engine assembly loads.
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngineInternal
{
    static class CodePages
    {
        [ModuleInitializer]
        internal static void Register()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
