// Stand-in for Unity's SystemLanguage (UnityEngine): the device language.
namespace UnityEngine
{
    public enum SystemLanguage { English, French, German, Italian, Norwegian, Spanish, Unknown }
}
