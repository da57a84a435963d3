/*
 * Integration tests that start the example program in server mode as a child process and act as
 * its sender. Each test checks that a DataTrance call shows up as one line on the child's output.
 * Each server test uses a port name with a GUID suffix so runs do not collide. It stops the child
 * in finally by closing the child's standard input.
 */
using System;
using System.Diagnostics;
using System.IO;
using RemoteTrance;
using Xunit;

namespace RemoteTrance.Tests
{
    /// <summary>
    /// Remoting 試験 (チャンネルはプロセス単位のため一クラスに纏める)
    /// 表示側はサンプルの server を子プロセスで起動し、本プロセスを送信側とする
    /// </summary>
    public class clsRemoteTraceTest
    {
        /// <summary>
        /// 表示側プロセス起動 (ProcessUri の出力を確認して返す)
        /// </summary>
        /// <param name="sPortName">プロセス名称</param>
        /// <returns>表示側プロセス</returns>
        private static Process startServer(string sPortName)
        {
            string sExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RemoteTranceExample.exe");
            // Under Mono the exe runs through the mono host, with its quoted path as the first
            // argument. Otherwise it is started directly.
            bool bMono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo info = new ProcessStartInfo(bMono ? "mono" : sExe, (bMono ? "\"" + sExe + "\" " : "") + "server " + sPortName + " FileInfo");
            info.UseShellExecute = false;
            // Standard input is redirected so it can be closed to stop the server. Standard output
            // carries the URI and then the event lines.
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            Process procServer = Process.Start(info);
            Assert.Equal("ipc://" + sPortName, procServer.StandardOutput.ReadLine());
            return procServer;
        }

        /// <summary>
        /// 表示側プロセス停止 (標準入力を閉じる)
        /// </summary>
        private static void stopServer(Process procServer)
        {
            procServer.StandardInput.Close();
            procServer.WaitForExit();
        }

        [Fact]
        public void DataTrance_RaisesOnTranceInServerProcess()
        {
            string sPortName = "TraceTest" + Guid.NewGuid().ToString("N");
            Process procServer = startServer(sPortName);
            try
            {
                clsRemoteClient cClient = new clsRemoteClient(sPortName, "FileInfo");
                // checkClientChannel is false before startClient and true after it.
                Assert.False(cClient.checkClientChannel());
                Assert.True(cClient.startClient(), cClient.ErrMsg);
                Assert.True(cClient.checkClientChannel());
                cClient.FileInfo.DataTrance((int)emRemoteTraceCommand.DrawPlot, new string[] { "a.csv", "b.csv" }, 1.5);
                // ReadLine blocks until the child handles the event, because the URI line has
                // already been read.
                Assert.Equal("DrawPlot 1.5 a.csv b.csv", procServer.StandardOutput.ReadLine());
            }
            finally
            {
                stopServer(procServer);
            }
        }

        [Fact]
        public void SecondClientInOneProcess_StartsAndReachesServer()
        {
            string sPortName = "TraceTest" + Guid.NewGuid().ToString("N");
            Process procServer = startServer(sPortName);
            try
            {
                // A throwaway client is started first, so the second startClient runs where a
                // client channel already exists and must still succeed.
                Assert.True(new clsRemoteClient(sPortName, "FileInfo").startClient());
                clsRemoteClient cClient = new clsRemoteClient(sPortName, "FileInfo");
                Assert.True(cClient.startClient(), cClient.ErrMsg);
                cClient.FileInfo.DataTrance((int)emRemoteTraceCommand.MonitorStart, new string[] { "c.csv" }, 2);
                // A point of 2 prints as "2", with no fraction.
                Assert.Equal("MonitorStart 2 c.csv", procServer.StandardOutput.ReadLine());
            }
            finally
            {
                stopServer(procServer);
            }
        }

        [Fact]
        public void ServerWithEmptyName_StartsNothing()
        {
            // An empty port name leaves FileInfo null and ProcessUri empty. Program checks for
            // this state.
            clsRemoteTraceServer cServer = new clsRemoteTraceServer("", "FileInfo");
            Assert.Null(cServer.FileInfo);
            Assert.Equal("", cServer.ProcessUri);
        }
    }
}
