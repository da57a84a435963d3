/*
 * Connects to a clsFileInfo object published by a server process over IPC. startClient registers a
 * new IpcClientChannel through the base registChannel, then gets a proxy for the URI built from
 * the process and marshal names. checkClientChannel reports true only after startClient has
 * succeeded, because only then are both the channel and the proxy set. The finalizer unregisters
 * the channel.
 */
using System;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using RemoteTranceObject;

namespace RemoteTrance
{
    public class clsRemoteClient : clsRemoteBase
    {
        #region 定数定義
        /// <summary>URI部分</summary>
        private const string STR_URI_HEADER = "ipc://";
        /// <summary>スプリット</summary>
        private const string STR_SPLIT = @"/";
        #endregion

        #region プロパティ
        /// <summary>IpcClientChannel</summary>
        private IpcClientChannel m_clientChannel;

        /// <summary>
        /// プロセスURI取得
        /// </summary>
        /// <returns>Uri情報</returns>
        public string ProcessUri
        {
            get
            {
                return STR_URI_HEADER + m_sProcessName + STR_SPLIT + m_sProcessMarshal;
            }
        }

        /// <summary>
        /// エラーメッセージ取得
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        public string ErrMsg
        {
            get { return m_sErrMsg; }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sName">プロセス名称</param>
        /// <param name="sMarshal">Remoting名称</param>
        public clsRemoteClient(string sName, string sMarshal) : base(sName, sMarshal)
        {
            m_sProcessName = sName;
            m_sProcessMarshal = sMarshal;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsRemoteClient()
        {
            if (m_clientChannel != null)
            {
                unregistChannel(m_clientChannel);
            }
            m_clientChannel = null;
            m_cFileInfo = null;
        }

        /// <summary>
        /// クライアント生成
        /// </summary>
        public bool startClient()
        {
            bool bResult = false;
            // Once a proxy exists, a second call does nothing and returns false even though the
            // client is connected; use checkClientChannel to test the state.
            if (m_cFileInfo == null)
            {
                m_clientChannel = new IpcClientChannel();
                if (registChannel(m_clientChannel, true))
                {
                    // Activator.GetObject only builds a proxy and does not contact the server. A
                    // true result therefore does not prove the server is running, and the first
                    // call through m_cFileInfo is where that shows.
                    m_cFileInfo = (clsFileInfo)Activator.GetObject(typeof(clsFileInfo), ProcessUri);
                    bResult = true;
                }
                else
                {
                    // Both fields are cleared so that checkClientChannel reports false and a later
                    // startClient can try again.
                    m_clientChannel = null;
                    m_cFileInfo = null;
                }
            }
            return bResult;
        }

        /// <summary>
        /// サーバー起動確認
        /// </summary>
        /// <returns>確認結果</returns>
        public bool checkClientChannel()
        {
            bool bResult = true;
            if (m_clientChannel == null)
            {
                bResult = false;
            }
            if (m_cFileInfo == null)
            {
                bResult = false;
            }
            return bResult;
        }
    }
}
