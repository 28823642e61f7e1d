// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): src imports the namespace but sends nothing, so it is empty.
namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
