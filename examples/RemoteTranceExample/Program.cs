/*
 * A command-line driver with two modes. "server" builds a clsRemoteTraceServer, prints its
 * ProcessUri, then writes one line per OnTrance event until standard input closes. "send" starts a
 * clsRemoteClient and makes one DataTrance call from the arguments. It returns 1 when startup
 * fails, 2 for bad arguments, and 0 otherwise.
 */
using System;
using System.Linq;
using RemoteTrance;
using RemoteTranceObject;

namespace RemoteTranceExample
{
    /// <summary>
    /// RemoteTrance 使用例 (server: 表示側, send: 送信側)
    /// </summary>
    class Program
    {
        /// <summary>
        /// server &lt;portName&gt; &lt;marshalName&gt;
        /// send &lt;portName&gt; &lt;marshalName&gt; &lt;commandName&gt; &lt;point&gt; &lt;file&gt;...
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length >= 3 && args[0] == "server")
            {
                clsRemoteTraceServer cServer = new clsRemoteTraceServer(args[1], args[2]);
                // A null FileInfo means the server did not start, and ErrMsg holds the reason. The
                // tests show an empty port name leads here.
                if (cServer.FileInfo == null)
                {
                    Console.WriteLine(cServer.ErrMsg);
                    return 1;
                }
                // This is the first output line, and a parent process waits for it before it
                // connects.
                Console.WriteLine(cServer.ProcessUri);
                // For example, DrawPlot with point 1.5 and files a.csv, b.csv prints "DrawPlot 1.5
                // a.csv b.csv".
                cServer.FileInfo.OnTrance += (clsFileInfo.clsFileInfoEventArg e) =>
                    Console.WriteLine((emRemoteTraceCommand)e.Command + " " + e.Point + " " + string.Join(" ", e.FileList));
                //標準入力が閉じるまで待機
                Console.In.ReadToEnd();
                // This keeps the server object reachable until the wait ends.
                GC.KeepAlive(cServer);
                return 0;
            }
            if (args.Length >= 5 && args[0] == "send")
            {
                clsRemoteClient cClient = new clsRemoteClient(args[1], args[2]);
                if (cClient.startClient() == false)
                {
                    Console.WriteLine(cClient.ErrMsg);
                    return 1;
                }
                // An unknown args[3] maps to None. A non-numeric args[4] makes double.Parse throw.
                // Every argument from index 5 on is a file name, and there may be none.
                cClient.FileInfo.DataTrance((int)cClient.getCommandToString(args[3]), args.Skip(5).ToArray(), double.Parse(args[4]));
                return 0;
            }
            Console.WriteLine("usage: server <portName> <marshalName> | send <portName> <marshalName> <commandName> <point> <file>...");
            return 2;
        }
    }
}
