/*
 * Acts as the device state used before a connection exists, mainly to pick and set up the
 * transport for a later connect. ConnectAsync chooses serial, secure WebSocket or a probed
 * Ethernet/WebSocket connection from the host string and flag. It stores the result on
 * DeviceContext.Device.Connection and switches the context to DeviceConnectingState.
 * TakePresetAsync and ExchangedRegions only publish messenger messages, with no device I/O. The
 * remaining overrides have empty bodies.
 */
using System.Threading.Tasks;

using ObsaLix.Core.Networking;

using MvvmCross.Platform;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    /// <summary>
    /// デバイスの接続を確立する前の状態
    /// </summary>
    public class DeviceDisconnectedState : DeviceStateBase
    {
        #region Properties

        /// <summary>
        /// デバイスの状態を取得します
        /// </summary>
        public override DeviceState DeviceState => DeviceState.Disconnected;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="state"></param>
        public DeviceDisconnectedState(DeviceStateBase state) : this(state.DeviceContext) { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="deviceContext"></param>
        public DeviceDisconnectedState(DeviceContext deviceContext) : base(deviceContext)
        {
            // In this state connecting and taking presets are allowed.
            CanConnectAsync = true;
            CanTakePresetAsync = true;

            // Immediate mode and standby toggling are turned off while in this state.
            IsImmediateModeAvailable = false;
            CanToggleStandbyAsync = false;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// パワーモードを変更します
        /// </summary>
        /// <param name="powerMode">PowerModes</param>
        /// <returns>Task</returns>
        public override async Task PowerChangedAsync(Services.PowerModes powerMode)
        {
        }

        /// <summary>
        /// デバイスとの接続を確立します
        /// </summary>
        /// <param name="host">ホスト</param>
        /// <param name="isSecureConnection">接続タイプ</param>
        /// <returns>Task</returns>
        public override async Task ConnectAsync(string host, bool isSecureConnection = false)
        {
            IConnection connection;

            // The check ignores case, so "com3" becomes "COM3" and takes the serial branch with
            // the host string as the port name.
            if (host.ToUpperInvariant().StartsWith("COM"))
            {
                connection = Mvx.Resolve<ISerialConnection>();
                (connection as ISerialConnection).PortName = host;
            }
            else if (isSecureConnection)
            {
                // The secure flag is read only when the host is not a COM port; it gives a
                // WebSocket connection marked secure.
                connection = Mvx.Resolve<IWebSocketConnection>();
                (connection as IWebSocketConnection).Host = host;
                (connection as IWebSocketConnection).IsSecureConnection = true;
            }
            else
            {
                // Any other host goes through a live probe that returns either an Ethernet or a
                // WebSocket connection.
                connection = await GetEthernetConnectionAsync(host);
            }
            // This overwrites the temporary probe connection that GetEthernetConnectionAsync set
            // on the device.
            DeviceContext.Device.Connection = connection;
            // The context moves to the connecting state only after the connection is in place.
            await DeviceContext.ChangeStateAsync(new DeviceConnectingState(this));
        }

        /// <summary>
        /// Ethernetコネクションを取得する
        /// </summary>
        /// <param name="host">ホスト</param>
        /// <returns>Ethernetコネクション</returns>
        private async Task<IEthernetConnection> GetEthernetConnectionAsync(string host)
        {
            IEthernetConnection connection = Mvx.Resolve<IEthernetConnection>();
            connection.Host = host;
            // The connection is set on the device before the probe calls below run.
            DeviceContext.Device.Connection = connection;

            // The Ethernet connection is opened only to ask whether the device supports WebSocket.
            await DeviceContext.Device.ConnectAsync();
            // If WebSocket is supported, a WebSocket connection to the same host replaces the
            // Ethernet one. IsSecureConnection is not set here, unlike in the secure branch of
            // ConnectAsync.
            if (await DeviceContext.Device.CheckWebSocketSupportedAsync())
            {

                IWebSocketConnection webSocketConnection = Mvx.Resolve<IWebSocketConnection>();
                webSocketConnection.Host = host;
                connection = webSocketConnection;
            }
            // The probe connection is closed in both outcomes. If either call above throws, the
            // exception propagates before this line runs.
            await DeviceContext.Device.DisconnectAsync();

            // The caller stores whichever connection is returned on the device.
            return connection;
        }

        /// <summary>
        /// スロットの更新を行います
        /// </summary>
        /// <param name="slot">スロット</param>
        /// <returns>Task</returns>
        public override async Task UpdateSlotAsync(Model.Slot slot)
        {
        }

        /// <summary>
        /// タイマーの更新を行います
        /// </summary>
        /// <returns>Task</returns>
        public override async Task UpdateTimeAsync()
        {
        }

        /// <summary>
        /// ユーザー証明書を取得する
        /// </summary>
        /// <returns>Task</returns>
        public override async Task PullUserCertificateAsync()
        {
        }

        /// <summary>
        /// プリセットを保存する
        /// </summary>
        /// <param name="preset">プリセット</param>
        /// <returns>Task</returns>
        public override async Task TakePresetAsync(Model.PresetItem preset)
        {
            // Three messages are published in a fixed order: current storyboard changed, preset
            // taken, then preset complete. No device call happens between them, and the messenger
            // is resolved again for each one.
            MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>()
                .Publish(new Devices.Events.StbdCurrentChangedMessage(this, preset.StoryBoard.Canvas, preset.Number));
            MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>()
                .Publish(new Devices.Events.PresetTakeMessage(this, preset.Number, preset.Name, preset.StoryBoard.Canvas.Number));
            MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>()
                .Publish(new Devices.Events.PresetCompleteMessage(this, preset.Number, preset.Name, preset.StoryBoard.Canvas.Number));
        }

        /// <summary>
        /// エリアを入れ替える
        /// </summary>
        /// <param name="currentRegion">変更元のエリア</param>
        /// <param name="newRegion">変更先のエリア</param>
        /// <returns>Task</returns>
        public override async Task ExchangedRegions(Model.Region currentRegion, Model.Region newRegion)
        {
            // The exchanging and exchanged messages for the two regions are published back to
            // back, with no device call between them.
            MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>()
                .Publish(new Devices.Events.RegionExchangingMessage(this, currentRegion, newRegion));
            MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.Messenger.IMvxMessenger>()
                .Publish(new Devices.Events.RegionExchangedMessage(this, currentRegion, newRegion));
        }

        /// <summary>
        /// スタンバイModeの機能禁止確認
        /// </summary>
        /// <param name="featureName">機能名</param>
        /// <returns>Task</returns>
        public override async Task NotSupportInStandbyCheckAsync(string featureName, string featureAction, string featureConfirm)
        {
        }

        #endregion Methods
    }
}
