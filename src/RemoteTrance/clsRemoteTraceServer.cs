/*
 * Publishes a clsFileInfo instance over an IPC server channel so that other processes can call it.
 * The constructor starts the server immediately and discards the result. Callers detect failure by
 * ProcessUri staying empty, FileInfo staying null, or ErrMsg. startServer names the IPC port after
 * the process name, registers the channel through the base registChannel, and marshals the object
 * under the marshal name.
 */
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using RemoteTranceObject;

namespace RemoteTrance
{
    /// <summary>
    /// 遠隔グラフ表示コントローラークラス
    /// </summary>
    public class clsRemoteTraceServer : clsRemoteBase
    {
        #region メンバ定義
        /// <summary>サーバ側機能</summary>
        private IpcServerChannel m_servChannel;
        /// <summary>サービスURI</summary>
        private string m_sProcessUri = "";
        #endregion

        #region プロパティ定義
        /// <summary>
        /// プロセスURI取得
        /// </summary>
        /// <returns>Uri情報</returns>
        public string ProcessUri
        {
            get { return m_sProcessUri; }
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

        #region 生成子・消滅子
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sProcessName">プロセス名称</param>
        /// <param name="sMarshal">Remotingオブジェクト名称</param>
        public clsRemoteTraceServer(string sProcessName, string sMarshal) : base(sProcessName, sMarshal)
        {
            startServer();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsRemoteTraceServer()
        {
            if (m_servChannel != null)
            {
                unregistChannel(m_servChannel);
            }
            m_servChannel = null;
        }
        #endregion

        /// <summary>
        /// サーバー起動処理
        /// </summary>
        /// <returns></returns>
        private bool startServer()
        {
            bool bResult = false;
            // With an empty name or marshal nothing is set up and no error message is stored. A
            // null name throws from the constructor instead.
            if (m_sProcessName.Length > 0 && m_sProcessMarshal.Length > 0)
            {
                IDictionary dicProps = new Hashtable();
                dicProps["portName"] = m_sProcessName;
                // Only the current Windows account is authorized to connect, so processes running
                // under other accounts are refused.
                dicProps["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
                // Low filter level limits deserialization to basic types; the int, string array
                // and double passed to DataTrance fit within it.
                provider.TypeFilterLevel = TypeFilterLevel.Low;
                m_servChannel = new IpcServerChannel(dicProps, provider);
                if (registChannel(m_servChannel, true))
                {
                    m_sProcessUri = m_servChannel.GetChannelUri();
                    m_cFileInfo = new clsFileInfo();
                    RemotingServices.Marshal(m_cFileInfo, m_sProcessMarshal, typeof(clsFileInfo));

                    bResult = true;
                }
            }
            return bResult;
        }
    }
}
