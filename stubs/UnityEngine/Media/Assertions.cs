// Stand-in for Unity's Assert (UnityEngine.Assertions): src imports the namespace but asserts nothing, so it is empty.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
