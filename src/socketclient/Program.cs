/*
 * Connects a TCP client to port 8888 on the loopback address, then shares that one socket between
 * two background threads. One thread sends a fixed eight-byte command every five seconds, and the
 * other prints each received chunk as hex. The main thread spins forever so the process stays
 * alive for the workers. Each worker ends quietly on its first socket error.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace socketclient {
    class Program {
        public static void Main(string[] args) {
            IPHostEntry host = Dns.Resolve("127.0.0.1");
            IPAddress ip = host.AddressList[0];
            IPEndPoint ipe = new IPEndPoint(ip, 8888);
            Socket sk_cli = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            Console.WriteLine("Starting:Creating Socket_Client object");
            try {
                sk_cli.Connect(ipe);
                Console.WriteLine("Successfully connected to {0}", sk_cli.RemoteEndPoint);
                Thread send_thr = new Thread(Send_Message);
                // Background threads do not keep the process running on their own, so the endless
                // loop below is what keeps both workers going.
                send_thr.IsBackground = true;
                send_thr.Start(sk_cli);
                Thread Received_thr = new Thread(Received_Message);
                Received_thr.IsBackground = true;
                Received_thr.Start(sk_cli);
                while (true) {
                }
            }
            catch (System.Exception) {
                // Only reached if Connect or starting a thread throws.
                sk_cli.Close();
            }
            sk_cli.Close();
        }

        public static void Send_Message(object sender) {
            Socket sk_cli = sender as Socket;
            while (true) {
                Thread.Sleep(5000);
                byte[] only24_command = { 0x01, 0x02, 0x00, 0x02, 0x21, 0xD9, 0xDD, 0xEE };
                try {
                    sk_cli.Send(only24_command);
                    Console.WriteLine("发送成功！");
                }
                catch (System.Exception) {
                    Console.WriteLine("发送失败！");
                    return;
                }
            }
        }

        public static void Received_Message(object socket) {
            Socket sk_cli = (Socket)socket;
            while (true) {
                // A message longer than 1024 bytes arrives over several passes and is printed as
                // separate chunks.
                Byte[] recvByte = new Byte[1024];
                try {
                    int bytes = sk_cli.Receive(recvByte);
                    // Zero bytes means the remote side closed the connection, so the reader stops.
                    if (bytes == 0) {
                        return;
                    }
                    StringBuilder recvSB = new StringBuilder();
                    Console.WriteLine("Receiving......");
                    for (int i = 0; i < bytes; i++) {
                        recvSB.Append(String.Format("{0:X000} ", recvByte[i]));
                    }
                    Console.WriteLine("OK! Received value:{0}", recvSB);
                }
                catch (System.Exception) {
                    return;
                }
            }
        }

    }
}
