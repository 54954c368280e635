namespace ObsaLix.Core.Messaging.Messages
{
    // The Media4K file messages: each one is a call on the card named by Input. Nothing in the
    // code reads their replies yet (DeviceLoggedInState.SavedResourcesEventsAndFrontPanel.cs sends
    // them and goes on).

    /// <summary>
    /// Selects the file at ItemPath on the storage at ProviderPath for playback.
    /// </summary>
    public class Update4KFilePlaybackMessage : CommandMessage
    {
        public string Input { get; set; }
        public string ProviderPath { get; set; }
        public string ItemPath { get; set; }

        protected override void OnPrepareMessage() => CommandText = $"{Input}.FilePlayback(\"{ProviderPath}\",\"{ItemPath}\")";
    }

    /// <summary>
    /// Asks for the list of the 4K files on the card's storages.
    /// </summary>
    public class Update4KFileDescribeMessage : CommandMessage
    {
        public string Input { get; set; }

        protected override void OnPrepareMessage() => CommandText = $"{Input}.FileDescribe()";
    }

    /// <summary>
    /// Asks for the virtual destinations.
    /// </summary>
    public class Update4KVirtualDestinationsMessage : CommandMessage
    {
        protected override void OnPrepareMessage() => CommandText = "VirtualDestinations()";
    }

    /// <summary>
    /// Asks for the card's file playback state.
    /// </summary>
    public class Update4KFileRequestMessage : CommandMessage
    {
        public string Input { get; set; }

        protected override void OnPrepareMessage() => CommandText = $"{Input}.FileRequest()";
    }
}
