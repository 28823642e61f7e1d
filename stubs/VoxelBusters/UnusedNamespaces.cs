// Stand-in for VoxelBusters Native Plugins demo and documentation namespaces: named only in usings, so each holds just a marker.
namespace Voxel_Busters_Documentation.StoreKit_Scripting
{
    internal static class NamespaceMarker { }
}

namespace VoxelBusters.NativePlugins.Demo
{
    internal static class NamespaceMarker { }
}
