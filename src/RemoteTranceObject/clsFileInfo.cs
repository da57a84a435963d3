/*
 * Remote object shared between processes. The server publishes an instance, a client calls
 * DataTrance on its proxy, and the call runs in the server process. There it raises OnTrance with
 * the arguments wrapped in a clsFileInfoEventArg. With no subscriber attached, the call does
 * nothing. InitializeLifetimeService returning null keeps the published instance alive with no
 * lease timeout.
 */
using System;
using System.Runtime.Remoting;

namespace RemoteTranceObject
{
    /// <summary>
    /// グラフ表示
    /// </summary>
    public class clsFileInfo : MarshalByRefObject
    {
        #region メンバ定義
        /// <summary>イベントハンドラ</summary>
        private event CallEventHandler m_evtCall;
        #endregion

        #region イベント定義
        /// <summary>
        /// イベントプロパティ
        /// </summary>
        public event CallEventHandler OnTrance
        {
            // The explicit accessors forward to a private event field, so the event can only be
            // raised from inside DataTrance.
            add { m_evtCall += value; }
            remove { m_evtCall -= value; }
        }

        #endregion

        #region 固有メソッド
        /// <summary>
        /// データ転送
        /// </summary>
        /// <param name="iCommand">コマンド</param>
        /// <param name="arrFileList">更新対象物理ファイル一覧</param>
        /// <param name="dPoint">設定点</param>
        public void DataTrance(int iCommand, string[] arrFileList, double dPoint)
        {
            // Handlers run synchronously on the thread serving the call, before DataTrance
            // returns. An exception thrown by a handler therefore reaches the caller.
            if (m_evtCall != null)
            {
                m_evtCall(new clsFileInfoEventArg(iCommand, arrFileList, dPoint));
            }
        }
        #endregion

        #region MarshalByRefObject
        /// <summary>
        /// InitializeLifetimeService
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // A null lease means infinite lifetime, so client proxies keep working after the
            // default lease period would have expired.
            return null;
        }
        #endregion

        #region 構造クラス
        /// <summary>
        /// イベント情報クラス
        /// </summary>
        public class clsFileInfoEventArg : EventArgs
        {
            #region メンバ定義
            /// <summary>物理ファイル一覧</summary>
            private string[] m_arrFileList;
            /// <summary>プロットサイズ</summary>
            private double m_dPoint;
            #endregion

            #region プロパティ定義
            /// <summary>
            /// 送信コマンド
            /// </summary>
            public int Command
            {
                // The command travels as an int. Compare it with the cast emRemoteTraceCommand
                // values, for example 301 for DrawPlot.
                get { return m_iCommand; }
            }

            /// <summary>コマンド</summary>
            private int m_iCommand = -1;

            /// <summary>
            /// 物理ファイル一覧
            /// </summary>
            public string[] FileList
            {
                get { return m_arrFileList; }
            }

            /// <summary>
            /// 測定点設定.
            /// </summary>
            public double Point
            {
                get { return m_dPoint; }
                // Point is settable, and every handler in the invocation list receives the same
                // args instance. A change made by one handler is therefore seen by the handlers
                // after it.
                set { m_dPoint = value; }
            }
            #endregion

            /// <summary>
            /// コンストラクタ.
            /// </summary>
            /// <param name="iCommand">コマンド</param>
            /// <param name="arrFileList">ファイル一覧</param>
            /// <param name="dPoint">設定ポイント</param>
            public clsFileInfoEventArg(int iCommand, string[] arrFileList, double dPoint)
            {
                m_iCommand = iCommand;
                // The list is copied, so later changes to the caller's array do not affect the
                // event args. A null arrFileList throws NullReferenceException here.
                m_arrFileList = new string[arrFileList.Length];
                Array.Copy(arrFileList, m_arrFileList, arrFileList.Length);
                m_dPoint = dPoint;
            }
        }
        #endregion

        #region ハンドラ
        /// <summary>
        /// イベントハンドラのデリゲート.
        /// </summary>
        /// <param name="e">イベント情報</param>
        public delegate void CallEventHandler(clsFileInfoEventArg e);

        #endregion
    }
}
