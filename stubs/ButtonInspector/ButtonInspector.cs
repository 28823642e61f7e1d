// Stand-in for ButtonInspector (BasicTools.ButtonInspector): an editor-only package named only in usings, so the namespace holds just a marker.
namespace BasicTools.ButtonInspector
{
    internal static class NamespaceMarker { }
}
