// Stand-in for Unity's engine (Texture, Texture2D, Sprite, TextAsset and the texture
// settings), written from their callers: plain holders, nothing is drawn.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Clamp
    }

    public enum FilterMode
    {
        Bilinear
    }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }

        public FilterMode filterMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private byte[] _data = new byte[0];

        public Texture2D(int width, int height)
        {
        }

        /// <summary>Keeps the bytes (any non-empty data loads).</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            _data = (byte[])data.Clone();
            return true;
        }

        public byte[] EncodeToPNG()
        {
            return (byte[])_data.Clone();
        }
    }

    public sealed class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        internal TextAsset(string text)
        {
            _text = text ?? string.Empty;
        }

        public string text
        {
            get { return _text; }
        }
    }
}
