/*
 * Holds the process name and remoting object name shared by the IPC client and server subclasses,
 * along with the clsFileInfo reference they set up and the last error text. Subclasses call
 * registChannel to register an IPC channel. Any channel already registered under the same name is
 * unregistered first; the new one is then registered and polled until ChannelServices reports it.
 * These helpers return false instead of throwing and leave a message in m_sErrMsg, which the
 * subclasses expose. getCommandToString maps a command name back to its emRemoteTraceCommand
 * value.
 */
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using RemoteTrance;
using RemoteTranceObject;

namespace RemoteTrance
{
    /// <summary>
    /// RemoteTrance 共通基本クラス
    /// </summary>
    public class clsRemoteBase
    {
        #region メンバ定義
        /// <summary>プロセス名称</summary>
        protected string m_sProcessName = "";
        /// <summary>プロセスとの通信用共有メモリ名</summary>
        protected string m_sProcessMarshal = "";
        /// <summary>リモートオブジェクト</summary>
        protected clsFileInfo m_cFileInfo;
        /// <summary>エラーメッセージ格納</summary>
        protected string m_sErrMsg = "";
        #endregion

        #region プロパティ
        /// <summary>プロセス名称</summary>
        public string ProcessName
        {
            get { return m_sProcessName; }
        }

        /// <summary>プロセスとの通信用にMarshaにしている共有メモリ名</summary>
        public string Marshal
        {
            get { return m_sProcessMarshal; }
        }

        /// <summary>共有メモリ</summary>
        public clsFileInfo FileInfo
        {
            get { return m_cFileInfo; }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sName">プロセス名称</param>
        /// <param name="sMarshal">Remotingオブジェクト名称</param>
        public clsRemoteBase(string sName, string sMarshal)
        {
            m_sProcessMarshal = sMarshal;
            m_sProcessName = sName;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsRemoteBase()
        {
            // This finalizer only drops the reference. Channel cleanup is done by the subclass
            // finalizers, which run before this one.
            if (m_cFileInfo != null)
            {
                m_cFileInfo = null;
            }
            GC.Collect();
        }

        /// <summary>
        /// チャンネル登録処理.
        /// </summary>
        /// <param name="chn"></param>
        /// <param name="bSecurity"></param>
        /// <returns></returns>
        protected bool registChannel(IChannel chn, bool bSecurity)
        {
            bool bResult = false;
            bool bIsDestroyed = true;
            // The lookup is by ChannelName, so a channel registered earlier under the same name is
            // replaced. Without this step, RegisterChannel would throw on the duplicate name.
            IChannel chnChannel = ChannelServices.GetChannel(chn.ChannelName);
            if (chnChannel != null)
            {
                bIsDestroyed = unregistChannel(chnChannel);
            }
            // If unregistering the old channel failed, registration is skipped and false is
            // returned. m_sErrMsg then holds the unregister error.
            if (bIsDestroyed == true)
            {
                try
                {
                    // Security is requested only when the caller asks for it and the channel
                    // implements ISecurableChannel.
                    ChannelServices.RegisterChannel(chn, bSecurity && chn is ISecurableChannel);
                    bool bIsCheck = true;
                    //チャンネル登録の存在確認
                    int iTryCount = 10;
                    int iCount = 0;
                    while (bIsCheck)
                    {
                        chnChannel = ChannelServices.GetChannel(chn.ChannelName);
                        if (chnChannel != null)
                        {
                            bIsCheck = false;
                            bResult = true;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(1000);
                            iCount++;
                        }
                        if (iCount >= iTryCount)
                        {
                            bIsCheck = false;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions are swallowed here. The caller only sees false and reads the text
                    // through the subclass ErrMsg property.
                    m_sErrMsg = "registChannel Err: " + ex.Message;
                }
            }
            return bResult;
        }

        /// <summary>
        /// チャンネル解除処理.
        /// </summary>
        /// <param name="chn"></param>
        /// <returns></returns>
        protected bool unregistChannel(IChannel chn)
        {
            bool bResult = false;
            try
            {
                // UnregisterChannel throws if the channel is not registered. That case lands in
                // the catch and returns false.
                ChannelServices.UnregisterChannel(chn);
                bResult = true;
            }
            catch (System.Exception ex)
            {
                bResult = false;
                m_sErrMsg = "unregistChannel Err: " + ex.Message;
            }
            return bResult;
        }

        /// <summary>
        /// コマンドを変換する
        /// </summary>
        /// <param name="sCommand">入力値</param>
        /// <returns>コマンド値</returns>
        public emRemoteTraceCommand getCommandToString(string sCommand)
        {
            // Equals is an ordinal, case-sensitive match, and any unmatched string returns None.
            // For example, "MonitorStart" gives MonitorStart (101), while "monitorstart" gives
            // None. A null sCommand throws NullReferenceException.
            emRemoteTraceCommand emCommand = emRemoteTraceCommand.None;

            if (sCommand.Equals(emRemoteTraceCommand.DataOutput.ToString()))
            {
                emCommand = emRemoteTraceCommand.DataOutput;
            }
            else if (sCommand.Equals(emRemoteTraceCommand.DataSend.ToString()))
            {
                emCommand = emRemoteTraceCommand.DataSend;
            }
            else if (sCommand.Equals(emRemoteTraceCommand.FormClose.ToString()))
            {
                emCommand = emRemoteTraceCommand.FormClose;
            }
            else if (sCommand.Equals(emRemoteTraceCommand.FormShow.ToString()))
            {
                emCommand = emRemoteTraceCommand.FormShow;
            }
            else if (sCommand.Equals(emRemoteTraceCommand.MonitorStart.ToString()))
            {
                emCommand = emRemoteTraceCommand.MonitorStart;
            }
            else if (sCommand.Equals(emRemoteTraceCommand.MonitorStop.ToString()))
            {
                emCommand = emRemoteTraceCommand.MonitorStop;
            }
            else if (sCommand.Equals(emRemoteTraceCommand.DrawPlot.ToString()))
            {
                emCommand = emRemoteTraceCommand.DrawPlot;
            }

            return emCommand;
        }
    }
}
