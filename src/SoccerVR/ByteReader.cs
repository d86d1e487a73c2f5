using System.Text;

namespace SoccerVR
{
    /// <summary>
    /// Reads UTF-8 text bytes line by line (as the Lua side reads its text assets).
    /// </summary>
    public class ByteReader
    {
        byte[] mBuffer;
        int mOffset;

        public ByteReader(byte[] bytes)
        {
            mBuffer = bytes;
        }

        public bool canRead
        {
            get { return mBuffer != null && mOffset < mBuffer.Length; }
        }

        public string ReadLine()
        {
            if (!canRead)
                return null;
            int start = mOffset;
            while (mOffset < mBuffer.Length && mBuffer[mOffset] != (byte)'\n')
                ++mOffset;
            int end = mOffset;
            ++mOffset;
            if (end > start && mBuffer[end - 1] == (byte)'\r')
                --end;
            return Encoding.UTF8.GetString(mBuffer, start, end - start);
        }
    }
}
