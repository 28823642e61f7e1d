// Stand-in for Unity's TextAsset (UnityEngine): a text file's contents.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) => this.data = data;

        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
    }
}
