// Stand-in for the Unity engine: AssetBundle as downloaded, and the Hash128 that names a bundle's version.
namespace UnityEngine
{
    public sealed partial class AssetBundle : Object
    {
        internal readonly byte[] m_Bytes;
        internal AssetBundle(byte[] bytes) { m_Bytes = bytes; }
    }

    public struct Hash128 { }
}
