// Stand-in for the Unity engine: TextAsset, a text file under Resources/.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }

        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return (byte[])data.Clone(); } }
        public override string ToString() { return text; }
    }
}
