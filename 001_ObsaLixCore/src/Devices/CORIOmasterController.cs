/*
 * Runs the session with one device: it connects through a shared MessageProcessor, registers the
 * controllers and event handlers, and pulls or pushes the configuration in ordered phases. Edits
 * reach the device in two ways. Tracking records which item properties differ, and a queue of
 * ChangeInfo entries is drained by a long-running processor loop that sends each one and waits for
 * its reply. Create must run before Controllers or EventManager are used, and
 * StartSendChangesProcessorAsync must be running before changes are sent, because SendChange
 * releases the semaphore that the loop creates. SuspendUndoCapturing scopes keep device reads and
 * writes out of undo history.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Devices.Controllers;
using System.Xml.Linq;
using ObsaLix.Core.Networking;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Threading;
using ObsaLix.Core.Helpers;
using System.Reflection;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Messaging;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Devices.MessageHandlers;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.Services;
using ObsaLix.Core.Services.Products;
using ObsaLix.Core.Devices.CustomTypeConverters;

namespace ObsaLix.Core.Devices
{
    public partial class CORIOmasterController : MvxNotifyPropertyChanged, ISerializeManager
    {
        /// <summary>
        /// Card settings are read first and slot card data second, then ethernet, USB and internal
        /// storage accept their changes. This makes the fetched values the new baseline rather than
        /// pending edits. A null card, or a slot whose card isn't a Media4KInputCard (see
        /// PullConfigurationSettingsAsync), returns at once.
        /// </summary>
        public async Task PullAvipCardSettingsAsync(Media4KInputCard card)
        {
            if (card == null)
                return;

            using (new SuspendUndoCapturing(Configuration))
            {
                await Controllers.Get<IMedia4KInputCardController>().GetSettingsAsync(card);
                await Controllers.Get<ISlotController>().GetCardDataForCardAsync(card);
                card.AvipEthernetSettings.AcceptChanges();
                card.Storage.USB.AcceptChanges();
                card.Storage.Internal.AcceptChanges();
            }
        }

        /// <summary>
        /// Only internal storage is read and accepted, so the ethernet and USB baselines are left
        /// as they were.
        /// </summary>
        public async Task PullAvipCardInternalStorageSettingsAsync(Media4KInputCard card)
        {
            if (card == null)
                return;

            using (new SuspendUndoCapturing(Configuration))
            {
                await Controllers.Get<IMedia4KInputCardController>().GetInternalStorageSettingsAsync(card);
                card.Storage.Internal.AcceptChanges();
            }
        }

        /// <summary>
        /// There is no null check, so card must be non-null. Only the ethernet settings are
        /// written, and they are accepted after the device call completes.
        /// </summary>
        public async Task PushAvipCardSettingsAsync(Media4KInputCard card)
        {
            using (new SuspendUndoCapturing(Configuration))
            {
                await Controllers.Get<IMedia4KInputCardController>().PutNetworkSettingsAsync(card.AvipEthernetSettings);
                card.AvipEthernetSettings.AcceptChanges();
            }
        }

        /// <summary>
        /// A null item gives false. Otherwise the property passes the same filter used when
        /// serialising to the device, so internal-only and device-read-only properties are never
        /// tracked.
        /// </summary>
        public bool ShouldTrackProperty(DaltalinBase item, string propertyName, object value)
        {
            if (item == null)
                return false;

            var p = Reflected.PropertyInfo(item, propertyName);

            if (!ShouldSerializeProperty(SerializeDirection.Serialise, p, value))
                return false;

            return true;
        }

        /// <summary>
        /// This is derived from ChangeListCount, whose setter raises the notification for this
        /// property too.
        /// </summary>
        public bool NeedsSending
        {
            get { return ChangeListCount != 0; }
        }
        /// <summary>
        /// Serialises calls to TrackIfChangesNeedSending, so the check and update of _changeList
        /// and ChangeListCount never interleave.
        /// </summary>
        AsyncLock _trackChangesLocker = new AsyncLock();
        /// <summary>
        /// Queue of pending sends, kept sorted by ChangeInfoOrderComparer and consumed from index 0
        /// by the processor loop.
        /// </summary>
        public List<ChangeInfo> Changes { get; private set; } = new List<ChangeInfo>();
        /// <summary>
        /// A RemapAttribute on the property replaces its name in the key, so the tracked id matches
        /// the device name. A true hasChanged adds the id and a false one removes it.
        /// </summary>
        public async Task TrackIfChangesNeedSending(DaltalinBase item, string propertyName, bool hasChanged, object value = null)
        {
            using (await _trackChangesLocker.LockAsync())
            {
                string realName = Reflected.PropertyAttribute<RemapAttribute>(item, propertyName)?.Name ?? propertyName;

                if (hasChanged)
                    AddChange(item, realName, value);
                else
                    RemoveChange(item, realName);
            }
        }

        /// <summary>
        /// The id is the item's FullName, a dot and the property name, so "Canvas1" with "Width"
        /// gives "Canvas1.Width". Only the first add of an id stores a value and counts it; later
        /// adds keep the first value.
        /// </summary>
        void AddChange(DaltalinBase item, string propertyName, object value)
        {
            string id = item.FullName + "." + propertyName;

            if (!_changeList.ContainsKey(id))
            {
                ChangeListCount++;
                _changeList.Add(id, value);

                Mvx.TaggedTrace("CHANGES", "ST ADDED ID: " + id);
            }
        }

        /// <summary>
        /// Removing an absent id does nothing, so the count only falls for ids that were added.
        /// </summary>
        void RemoveChange(DaltalinBase item, string propertyName)
        {
            string id = item.FullName + "." + propertyName;

            if (_changeList.ContainsKey(id))
            {
                ChangeListCount--;
                _changeList.Remove(id);

                Mvx.TaggedTrace("CHANGES", "ST REMOVED ID: " + id);
            }
        }

        /// <summary>
        /// Both notifications are raised on every set, since NeedsSending is computed from this
        /// value.
        /// </summary>
        public int ChangeListCount
        {
            get { return _changeListCount; }
            private set
            {
                _changeListCount = value;

                RaisePropertyChanged("ChangeListCount");
                RaisePropertyChanged("NeedsSending");
            }
        }

        public Dictionary<string, object> ChangeList
        {
            get { return _changeList;  }
        }

        /// <summary>
        /// Clears without trace output and drops the count to zero, which also makes NeedsSending
        /// false.
        /// </summary>
        public void ResetChangeList()
        {
            ChangeList.Clear();

            ChangeListCount = 0;
        }

        /// <summary>
        /// The trace and notification happen only when the mode actually changes.
        /// </summary>
        public ChangeExecutionMode ChangeExecutionMode
        {
            get { return _changeExecutionMode; }
            set
            {
                if (_changeExecutionMode != value)
                {
                    Mvx.TaggedTrace("sc", string.Format("ChangeExecutionMode changed from {0} to {1}", _changeExecutionMode, value));;
                    _changeExecutionMode = value;
                    RaisePropertyChanged("ChangeExecutionMode");
                }
            }
        }

        /// <summary>
        /// Changes are sent only in Immediate mode unless alwaysSend is set. The send is started
        /// and not awaited, so the caller neither waits on the queue lock nor sees a send failure.
        /// </summary>
        public async Task PushPropertyAsync(DaltalinBase item, string propertyName, object value, bool alwaysSend = false)
        {
            if (ChangeExecutionMode == ChangeExecutionMode.Immediate || alwaysSend)
                SendChangeToDevice(item, propertyName, value).Forget();          
        }

        readonly QuoteStringTypeConverter _qstc = new QuoteStringTypeConverter();
        /// <summary>
        /// The property is first formatted by the item, then passed through the quote-string
        /// converter, and the result is queued as the value.
        /// </summary>
        public async Task SendChangeToDevice(DaltalinBase item, string propertyName, object value)
        {
            string stringValue = item.GetPropertyAsString(propertyName, value);
            stringValue = _qstc.ConvertFrom(stringValue);

            await SendChange(item, propertyName, stringValue, value);
        }

        AsyncLock _accessLocker = new AsyncLock();
        /// <summary>
        /// Entries are merged by Key. An existing entry is updated in place and keeps its queue
        /// position, while a new one is appended and the list is re-sorted. The semaphore is
        /// released on every call, updates included; the loop drains the whole list on each wake,
        /// so extra counts only cause empty passes.
        /// </summary>
        async Task SendChange(DaltalinBase item, string propertyName, string value, object objectValue)
        {
            using (await _accessLocker.LockAsync())
            {
                ChangeInfo ci = new ChangeInfo(item, propertyName, value, objectValue);
                ChangeInfo ci2 = Changes.Find(c => c.Key == ci.Key);
                if (ci2 == null)
                {
                    Mvx.TaggedTrace("sc", "Adding new change " + ci.Key + " = " + ci.Value);
                    Changes.Add(ci);

                    Changes.Sort(ChangeInfoOrderComparer.Instance);
                }
                else
                {
                    Mvx.TaggedTrace("sc", "Updating change " + ci.Key + " = " + ci.Value);
                    ci2.Update(ci);
                }

                _sendingChanges.Release();
            }
        }
        CancellationTokenSource _sendChangesProcessorCTS;
        AsyncSemaphore _sendingChanges;
        /// <summary>
        /// A second call returns at once while the CTS exists, so only one loop runs. The semaphore
        /// starts at zero, so the loop sleeps until the first change or a stop.
        /// </summary>
        public async Task StartSendChangesProcessorAsync()
        {
            if (_sendChangesProcessorCTS != null)
                return;

            _sendingChanges = new AsyncSemaphore(0);

            _sendChangesProcessorCTS = new CancellationTokenSource();

            try
            {
                while (true)
                {
                    await _sendingChanges.WaitAsync();

                    // Each entry is taken under the lock but sent outside it, so new changes can
                    // queue while the device reply is awaited. Changes are sent one at a time,
                    // each only after the previous reply.
                    while (Changes.Count > 0)
                    {
                        ChangeInfo ci;
                        using (await _accessLocker.LockAsync())
                        {
                            ci = Changes[0];
                            Changes.RemoveAt(0);
                        }

                        string commandLine = ci.Key + " = " + ci.Value;
                        Mvx.TaggedTrace("sc", "Sending change " + commandLine);

                        UsageReporting.ReportUsage("ImmediateMode_SendChange", commandLine ?? "");

                        WriteMessage write = new WriteMessage() { CommandText = commandLine };
                        await _mp.SendWaitResponseAsync(write);

                        // The change is accepted only after the device has answered the write.
                        ci.AcceptChange();
                        ci = null;
                    }

                    // Cancellation is checked only after a full drain. StopSendChangesProcessor
                    // therefore also releases the semaphore to wake the loop so it sees the token.
                    _sendChangesProcessorCTS?.Token.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException)
            {
                Mvx.TaggedTrace("sc", "Stop Send Changes Processor");
            }
            finally
            {
                // Clearing both fields lets StartSendChangesProcessorAsync start a fresh loop
                // later.
                _sendChangesProcessorCTS = null;
                _sendingChanges = null;
            }
        }
        /// <summary>
        /// Pending entries are cleared, so queued changes that weren't sent yet are dropped.
        /// </summary>
        public void StopSendChangesProcessor()
        {
            _sendChangesProcessorCTS?.Cancel();
            _sendingChanges?.Release();

            Changes.Clear();
        }

        private Dictionary<string, object> _changeList = new Dictionary<string, object>();
        [MvxInject]
        public IMvxMessenger Messenger { get; set; }
        [MvxInject]
        public IUsageReportingService UsageReporting { get; set; }
        public Version MinimumSupportedAPIVersion { get; set; }

        /// <summary>
        /// The single processor for all traffic; controllers, the send loop and the Put helpers all
        /// send through it.
        /// </summary>
        readonly MessageProcessor _mp = new MessageProcessor();
        public MessageProcessor MessageProcessor { get { return _mp; } }
        MessageClient _messageClient;
        /// <summary>
        /// Created on first access around the shared processor and reused afterwards.
        /// </summary>
        public MessageClient MessageClient => _messageClient ?? (_messageClient = new MessageClient(_mp));
        IConnection _connection = new NoConnection();
        /// <summary>
        /// Setting a connection also hands it to _mp, so later messages go over the new connection.
        /// </summary>
        public IConnection Connection { get { return _connection; } set { _connection = value; _mp.Connection = Connection;
                RaisePropertyChanged("Connection"); } }
        private CORIOmaster _configuration;
        public CORIOmaster Configuration { get { return _configuration; }
            set {
                _configuration = value;
               
                RaisePropertyChanged("Configuration");
            } 
        }
        private string _loggedInUser;
        public string LoggedInUser { get { return _loggedInUser; } set { _loggedInUser = value; RaisePropertyChanged("LoggedInUser"); } }

        /// <summary>
        /// Events are set up before controllers, so EventManager exists and is registered with _mp
        /// before any controller is created.
        /// </summary>
        public void Create()
        {
            SetupEvents();
            SetupControllers();
        }

        /// <summary>
        /// The manager is built with this controller as an argument. One Media4KInputCardController
        /// instance is registered under two interfaces, so both lookups share the same object.
        /// </summary>
        private void SetupControllers()
        {
            Controllers = ObjectCreator.Create<ControllerManager>(new TypedArgument<CORIOmasterController>(this));
           
            Controllers.Register<IConsoleController>(ObjectCreator.Create<ConsoleController>());

            Controllers.Register<IEventsController>(ObjectCreator.Create<EventsController>());
            Controllers.Register<IAuthenticationController>(ObjectCreator.Create<AuthenticationController>());
            Controllers.Register<IIdentifyProductController>(ObjectCreator.Create<IdentifyProductController>());
            Controllers.Register<IMediaStorageController>(ObjectCreator.Create<MediaStorageController>());
            Controllers.Register<IPlayQueueController>(ObjectCreator.Create<PlayQueueController>());
            var media4KController = ObjectCreator.Create<Media4KInputCardController>();
            Controllers.Register<IMedia4KInputCardController>(media4KController);
            Controllers.Register<IMedia4KController>(media4KController);
            Controllers.Register<ISystemController>(ObjectCreator.Create<SystemController>());
            Controllers.Register<IMessagesController>(ObjectCreator.Create<MessagesController>());
            Controllers.Register<ISecurityController>(ObjectCreator.Create<SecurityController>());
            Controllers.Register<IUserCertificateController>(ObjectCreator.Create<UserCertificateController>());
            Controllers.Register<ITimeController>(ObjectCreator.Create<TimeController>());
            Controllers.Register<IEthernetController>(ObjectCreator.Create<EthernetController>());
            Controllers.Register<IResourcesController>(ObjectCreator.Create<ResourcesController>());
            Controllers.Register<IIPStreamsController>(ObjectCreator.Create<IPStreamsController>());
            Controllers.Register<IPlaylistController>(ObjectCreator.Create<PlaylistController>());
            Controllers.Register<IFontController>(ObjectCreator.Create<FontController>());
            Controllers.Register<ISlotController>(ObjectCreator.Create<SlotController>());
            Controllers.Register<IWindowController>(ObjectCreator.Create<WindowController>());
            Controllers.Register<ILayoutController>(ObjectCreator.Create<LayoutController>());
            Controllers.Register<ICanvasController>(ObjectCreator.Create<CanvasController>());
            Controllers.Register<IRegionController>(ObjectCreator.Create<RegionController>());
            Controllers.Register<IStoryboardController>(ObjectCreator.Create<StoryboardController>());
            Controllers.Register<IFrontPanelController>(ObjectCreator.Create<FrontPanelController>());
            Controllers.Register<IMonitoringChannelController>(ObjectCreator.Create<MonitoringChannelController>());
        }
        public ControllerManager Controllers { get; private set; }
        /// <summary>
        /// EventManager and the logout and restart handlers are registered with _mp, so incoming
        /// lines reach them. The two handlers raise the matching events and report true.
        /// </summary>
        private void SetupEvents()
        {
            EventManager = ObjectCreator.Create<EventManagerHandler>(new TypedArgument<CORIOmasterController>(this));

            EventManager.Register(ObjectCreator.Create<MediaStorageEvents>());
            EventManager.Register(ObjectCreator.Create<MediaPlayerEvents>());
            EventManager.Register(ObjectCreator.Create<ModuleEvents>());
            EventManager.Register(ObjectCreator.Create<ModuleCoreTemperatureEvents>());
            EventManager.Register(ObjectCreator.Create<PresetEvents>());
            EventManager.Register(ObjectCreator.Create<InputEvents>());
            EventManager.Register(ObjectCreator.Create<OutputEvents>());
            EventManager.Register(ObjectCreator.Create<WindowEvents>());
            EventManager.Register(ObjectCreator.Create<CanvasEvents>());
            EventManager.Register(ObjectCreator.Create<RegionEvents>());
            EventManager.Register(ObjectCreator.Create<SecurityEvents>());
            EventManager.Register(ObjectCreator.Create<SystemEvents>());
            _mp.RegisterMessageHandler(EventManager);

            _mp.RegisterMessageHandler(new AutomaticLogoutMessageHandler((h) =>
            {
                return RaiseAutomaticLogoutDetected();
            }));

            _mp.RegisterMessageHandler(new RestartMessageHandler((h) =>
            {
                return RaiseRestartDetected();
            }));
        }
        public EventManagerHandler EventManager { get; private set; }

        /// <summary>
        /// Passes a line to EventManager as if it had arrived from the device.
        /// </summary>
        public async Task PokeEvent(string eventMsg)
        {
            EventManager.ProcessLine(eventMsg);
        }

        #region Control
        /// <summary>
        /// When Restart message detected
        /// </summary>
        public event EventHandler RestartDetected;
        private bool RaiseRestartDetected()
        {
            RestartDetected?.Invoke(this, EventArgs.Empty);

            return true;
        }

        /// <summary>
        /// When AutomaticLogout message detected
        /// </summary>
        public event EventHandler AutomaticLogoutDetected;
        private bool RaiseAutomaticLogoutDetected()
        {
            AutomaticLogoutDetected?.Invoke(this, EventArgs.Empty);

            return true;
        }

        /// <summary>
        /// The processor is started without being awaited, so it runs alongside the caller after
        /// the connection opens.
        /// </summary>
        public async Task ConnectAsync()
        {
            await Connection.ConnectAsync();

            _mp.StartAsync().Forget();
        }

        /// <summary>
        /// The send loop is stopped first so no queued change is written during teardown. The link
        /// and processor then close, and the state is reset: no user, a NoConnection, and a full
        /// sync required on the next pull.
        /// </summary>
        public async Task DisconnectAsync()
        {
            StopSendChangesProcessor();

            await Connection.DisconnectAsync();

            await _mp.StopAsync();
            LoggedInUser = string.Empty;
            Connection = ObjectCreator.Create<NoConnection>();
            SynchronizationMode = SynchronizationMode.FullSyncRequired;

        }

        /// <summary>
        /// Throws when the device reports an older API. When MinimumSupportedAPIVersion is null,
        /// Version's &lt; operator returns false, so no check takes place.
        /// </summary>
        public async Task CheckCompatibilityAsync()
        {
            var apiVersion = await Controllers.Get<ISystemController>().GetAPIVersion();

            if (apiVersion < MinimumSupportedAPIVersion)
                throw new Exception($"Unsupported API Version: {apiVersion} < {MinimumSupportedAPIVersion}");
        }

        /// <summary>
        /// True when the device API version is at or above the fixed threshold in the code.
        /// </summary>
        public async Task<bool> CheckWebSocketSupportedAsync()
        {
            var apiVersion = await Controllers.Get<ISystemController>().GetAPIVersion();

            return (apiVersion >= new Version("4.6.11094")) ? true : false;
        }

        public async Task LoginAsync(string username, string password)
        {
            await Controllers.Get<IAuthenticationController>().LoginAsync(username, password);
        }

        public async Task LogoutAsync()
        {
            await Controllers.Get<IAuthenticationController>().LogoutAsync();
            // The local user is cleared only after the device logout call returns without an
            // exception.
            Configuration.Security.CurrentUser = string.Empty;
        }

        public async Task SetupForProduct()
        {
            // An MWP's storyboards carry its regions, which only the MWP controller reads and takes.
            Controllers.Unregister<IStoryboardController>();
            // Unregistering first lets the product-specific variant replace the one registered in
            // Create. Event subscription follows, so this must run after Create.
            Controllers.Register<IStoryboardController>(Mvx.Resolve<IProductService>().Product is MWPProductServiceVariant
                ? ObjectCreator.Create<MWPStoryboardController>() : ObjectCreator.Create<StoryboardController>());
            await EventManager.SubscribeToEventCategoriesAsync();
        }

        private int _changeListCount;
        private ChangeExecutionMode _changeExecutionMode = ChangeExecutionMode.Synchronised;
        #endregion

        #region Helpers
        /// <summary>
        /// Reads path.property and applies it only when the reply holds that property, so otherwise
        /// the object keeps its old value.
        /// </summary>
        public async Task UpdatePropertyAsync(DaltalinBase obj, string path, string property)
        {
            ReadMessage rm = new ReadMessage() { CommandText = path + "." + property };
            IMessage m = await _mp.SendWaitResponseAsync(rm);

            string value;
            if (m.TryGetValue(property, out value))
                obj.SetPropertyFromString(property, value);
        }
        #endregion

        #region Requests
        /// <summary>
        /// Each phase runs across every pullable controller, in PullOrder, before the next phase
        /// starts; all BeforePullAsync calls finish before any PullAsync. The change list is reset
        /// inside the base-values scope, and the configuration is accepted only after that scope
        /// ends.
        /// </summary>
        public async Task PullAsync(CancellationToken ct)
        {
            using (new SuspendUndoCapturing(Configuration))
            {
                Stopwatch sw = Stopwatch.StartNew();

                var items = Controllers
                    .OfType<IPullable>()
                    .OrderBy(p => p.PullOrder);

                // kind of a hack, disabled changes so they don't call AcceptChanges during Pull and lose sync
                using (new UpdateConfigurationBaseValues(Configuration))
                {
                    // clear out local state state before pull (for sequenced items)
                    ResetChangeList();
                    // During the pull the mode is FullSyncRequired; it switches to ChangesOnly
                    // only after AcceptChanges.
                    SynchronizationMode = SynchronizationMode.FullSyncRequired;

                    await items.ForEachAsync(p => p.BeforePullAsync());
                    await items.ForEachAsync(p => p.PullAsync());
                    await items.ForEachAsync(p => p.AfterPullAsync());
                }

                // now that we are done pulling, accept all deserialized changes (all items in our tree)
                Configuration.AcceptChanges();

                // flag that anything after this is a "new" change (not sync)
                SynchronizationMode = SynchronizationMode.ChangesOnly;
                // This runs after the mode becomes ChangesOnly, so edits made here count as new
                // changes. LoadingComplete follows, and the elapsed milliseconds are traced.
                await items.ForEachAsync(p => p.AfterPullAcceptAsync());

                Configuration.LoadingComplete();

                sw.Stop();
                Mvx.TaggedTrace("timing", $"{sw.ElapsedMilliseconds}");
            }
        }

        /// <summary>
        /// This pulls only the system, security, ethernet, time and certificate settings, plus each
        /// slot's Media4KInputCard settings. A slot with another card casts to null and is skipped.
        /// Playlists are pulled only when updatePlaylists is true.
        /// </summary>
        public async Task PullConfigurationSettingsAsync(bool updatePlaylists = false)
        {
            using (new SuspendUndoCapturing(Configuration))
            {
                using (new UpdateConfigurationBaseValues(Configuration))
                {
                    await Controllers.Get<ISystemController>().PullAsync();
                    await Controllers.Get<ISecurityController>().PullAsync();
                    await Controllers.Get<IEthernetController>().PullAsync();
                    await Controllers.Get<ITimeController>().PullAsync();
                    await Controllers.Get<IUserCertificateController>().PullAsync();

                    foreach (Slot slot in Configuration.Slots)
                    {
                        await PullAvipCardSettingsAsync(slot.Card as Media4KInputCard);
                    }

                    if (updatePlaylists)
                        await Controllers.Get<IPlaylistController>().PullAsync();
                }

                // These four sections are accepted after the base-values scope closes, as in
                // PullAsync.
                Configuration.Security.AcceptChanges();
                Configuration.SystemSettings.AcceptChanges();
                Configuration.EthernetSettings.AcceptChanges();
                Configuration.TimeSettings.AcceptChanges();
            }
        }
        #endregion

        #region Pushes
        /// <summary>
        /// All three push phases run across the IPushableConfiguration controllers in PushOrder
        /// inside one DeviceBatchChanges scope. Afterwards the configuration is accepted,
        /// AfterPushAccept runs, and the tracked change list is cleared, since the device now
        /// matches.
        /// </summary>
        public async Task PushAsync(CancellationToken ct)
        {
            using (new SuspendUndoCapturing(Configuration))
            {
                var items = Controllers
                  .OfType<IPushableConfiguration>()
                  .OrderBy(p => p.PushOrder);

                    using (new DeviceBatchChanges(this))
                    {
                        await items.ForEachAsync(p => p.BeforePushAsync());
                        await items.ForEachAsync(p => p.PushAsync());
                        await items.ForEachAsync(p => p.AfterPushAsync());
                    }

                // flag that anything after this is a "new" change (not sync)
                SynchronizationMode = SynchronizationMode.ChangesOnly;
                Configuration.AcceptChanges();
                await items.ForEachAsync(p => p.AfterPushAccept());

                ResetChangeList();
            }
        }

        /// <summary>
        /// Security, system and time are pushed in one batch, in that order. Only those three
        /// sections are accepted afterwards.
        /// </summary>
        public async Task PushSettingsAsync()
        {
            using (new SuspendUndoCapturing(Configuration))
            {
                    using (new DeviceBatchChanges(this))
                    {
                    await Controllers.Get<ISecurityController>().PushAsync();
                        await Controllers.Get<ISystemController>().PushAsync();
                        await Controllers.Get<ITimeController>().PushAsync();
                    }

                    Configuration.Security.AcceptChanges();
                    Configuration.SystemSettings.AcceptChanges();
                    Configuration.TimeSettings.AcceptChanges();
            }
        }

        /// <summary>
        /// Pushes certificate settings in a batch, then accepts only the user certificate section.
        /// </summary>
        public async Task PushCertificateSettingsAsync()
        {
            using (new SuspendUndoCapturing(Configuration))
            {
                using (new DeviceBatchChanges(this))
                {
                    await Controllers.Get<IUserCertificateController>().PushAsync();
                }

                Configuration.CertificateSettings.UserCertificateSettings.AcceptChanges();
            }
        }

        /// <summary>
        /// Pushes ethernet settings in a batch, then accepts only that section.
        /// </summary>
        public async Task PushEthernetSettingsAsync()
        {
            using (new SuspendUndoCapturing(Configuration))
            {
                using (new DeviceBatchChanges(this))
                {
                    await Controllers.Get<IEthernetController>().PushAsync();
                }

                Configuration.EthernetSettings.AcceptChanges();
            }
        }

        /// <summary>
        /// The item is serialised into an element named by its FullName, and prePut can edit those
        /// attributes before they are sent. Each attribute is written and replaced by the value the
        /// device echoes. Deserialising the element then makes the item hold the device's values;
        /// autoAccept also makes them its baseline.
        /// </summary>
        public async Task PutObject(DaltalinBase item, Action<XElement> prePut = null, Action<XElement> postPut = null, bool autoAccept = false)
        {
            XElement xi = new XElement(item.FullName);
            item.Serialise(xi, this);
            prePut?.Invoke(xi);

            await PutAndUpdateProperties(xi, xi.Name.ToString());

            postPut?.Invoke(xi);

            item.Deserialise(xi, this, Configuration);
            if (autoAccept)
                item.AcceptChanges();
        }

        /// <summary>
        /// One write per attribute, in attribute order, each awaited before the next. Prefix
        /// "Canvas1" with Width="10" sends "Canvas1.Width = 10".
        /// </summary>
        public async Task PutAndUpdateProperties(XElement xItem, string commandPrefix)
        {
            foreach (var xProperty in xItem.Attributes())
                await PutAndUpdateProperty($"{commandPrefix}.{xProperty.Name} = {xProperty.Value}", xProperty);
        }

        /// <summary>
        /// When the reply lacks the property, the attribute keeps the value that was sent.
        /// </summary>
        public async Task PutAndUpdateProperty(string commandText, XAttribute xProperty)
        {
            WriteMessage wm = new WriteMessage() { CommandText = commandText };
            IMessage m = await _mp.SendWaitResponseAsync(wm);

            string value;
            if (m.TryGetValue(xProperty.Name.ToString(), out value))
                xProperty.Value = value;
        }
        #endregion
    }
}
