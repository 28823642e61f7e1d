// Stand-in for Unity's QualitySettings (UnityEngine): the project's single quality level.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int GetQualityLevel() => 0;
    }
}
