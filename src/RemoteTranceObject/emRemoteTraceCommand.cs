namespace RemoteTrance
{
    /// <summary>
    /// 更新コマンド
    /// </summary>
    public enum emRemoteTraceCommand
    {
        /// <summary>なし</summary>
        None = -1,
        /// <summary>フォーム表示</summary>
        FormShow = 1,
        /// <summary>フォームクローズ</summary>
        FormClose = 99,
        /// <summary>プロット監視開始</summary>
        MonitorStart = 101,
        /// <summary>プロット監視終了</summary>
        MonitorStop = 199,
        /// <summary>データ送信</summary>
        DataSend = 201,
        /// <summary>データ出力</summary>
        DataOutput = 202,
        /// <summary>グラフ更新</summary>
        DrawPlot = 301,
    }
}
