using System.Net.Sockets;
using System.Text;

namespace Private.Cloud.UI
{
    /// <summary>State of one asynchronous read from a client socket.</summary>
    public class StateObject
    {
        public const int BufferSize = 1024;
        public Socket workSocket = null;
        public byte[] buffer = new byte[BufferSize];
        public StringBuilder request = new StringBuilder();
        public string Command = "";
        public int ExpectedSize;
    }
}
