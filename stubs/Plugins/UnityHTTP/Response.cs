// Stand-in for UnityHTTP: the answer to a request.
using System.Text;

namespace UnityHTTP
{
    public class Response
    {
        public int status;
        public byte[] bytes;

        public Response(int status, byte[] bytes)
        {
            this.status = status;
            this.bytes = bytes;
        }

        public string Text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }
}
