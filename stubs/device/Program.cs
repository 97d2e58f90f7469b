// Stand-in for the device that socketclient polls on 127.0.0.1:8888, not a model of it:
// it sends every chunk of bytes it receives straight back to the client that sent it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace device {
    class Program {
        public static void Main(string[] args) {
            IPEndPoint ipe = new IPEndPoint(IPAddress.Loopback, 8888);
            Socket sk_srv = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            sk_srv.Bind(ipe);
            sk_srv.Listen(10);
            Console.WriteLine("Device stand-in listening on {0}", sk_srv.LocalEndPoint);
            while (true) {
                Socket sk_cli = sk_srv.Accept();
                Thread echo_thr = new Thread(Echo_Message);
                echo_thr.IsBackground = true;
                echo_thr.Start(sk_cli);
            }
        }

        public static void Echo_Message(object socket) {
            Socket sk_cli = (Socket)socket;
            Byte[] recvByte = new Byte[1024];
            try {
                int bytes;
                while ((bytes = sk_cli.Receive(recvByte)) > 0) {
                    sk_cli.Send(recvByte, bytes, SocketFlags.None);
                }
            }
            catch (System.Exception) {
            }
            sk_cli.Close();
        }

    }
}
