/*
 * Checks that getCommandToString turns each emRemoteTraceCommand name back into its value and maps
 * an unrecognized name to None. The client is built but never started.
 */
using System;
using RemoteTrance;
using Xunit;

namespace RemoteTrance.Tests
{
    /// <summary>
    /// コマンド変換試験
    /// </summary>
    public class clsRemoteBaseTest
    {
        [Fact]
        public void getCommandToString_GivesCommandOrNone()
        {
            clsRemoteClient cClient = new clsRemoteClient("TraceTest", "FileInfo");
            foreach (emRemoteTraceCommand emCommand in Enum.GetValues(typeof(emRemoteTraceCommand)))
            {
                Assert.Equal(emCommand, cClient.getCommandToString(emCommand.ToString()));
            }
            Assert.Equal(emRemoteTraceCommand.None, cClient.getCommandToString("Unknown"));
        }
    }
}
