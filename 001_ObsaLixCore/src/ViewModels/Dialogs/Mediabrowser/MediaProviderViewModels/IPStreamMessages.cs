/*
 * Defines messenger messages that carry a stream item or an encoder, so publishers and subscribers
 * can talk without referencing each other. The add messages also carry an insert index. The four
 * concrete add types add no members. A subscriber picks multicast or unicast, and queue or
 * playlist, by which message type it subscribes to.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels {
  public class IPStreamRemoveMessage : MvxMessage {
    public IPStreamRemoveMessage(object sender, IPStreamItem item)
      : base(sender) {
      Item = item;
    }

    public IPStreamItem Item { get; protected set; }
  }

  public class Encoder100RemovedMessage : MvxMessage {
    public Encoder100RemovedMessage(object sender, Encoder100 item)
      : base(sender) {
      Item = item;
    }

    public Encoder100 Item { get; protected set; }
  }

  public class Encoder100DiscoveredMessage : MvxMessage {
    public Encoder100DiscoveredMessage(object sender, Encoder100 item)
      : base(sender) {
      Item = item;
    }

    public Encoder100 Item { get; protected set; }
  }

  public class IPStreamEditMessage : MvxMessage {
    public IPStreamEditMessage(object sender, IPStreamItem item)
      : base(sender) {
      Item = item;
    }

    public IPStreamItem Item { get; protected set; }
  }

  /// <summary>
  /// Abstract, so an add request is published as one of the concrete variants, and the type itself
  /// is what routes it to a handler.
  /// </summary>
  public abstract class Encoder100AddMessage : MvxMessage {
    public Encoder100AddMessage(object sender, IActiveQueueItem item, int insertIndex)
      : base(sender) {
      Item = item;
      // The index where the item should be inserted in the target list; it is fixed at
      // construction.
      InsertIndex = insertIndex;
    }

    public IActiveQueueItem Item { get; protected set; }

    /// <summary>
    /// The private setter keeps the index read-only even for derived types, while Item's protected
    /// setter lets derived types replace the item.
    /// </summary>
    public int InsertIndex { get; private set; }
  }

  public class Encoder100MulticastAddToQueueMessage : Encoder100AddMessage {
    public Encoder100MulticastAddToQueueMessage(object sender, IActiveQueueItem item, int insertIndex)
      : base(sender, item, insertIndex) { }
  }

  public class Encoder100MulticastAddToPlaylistMessage : Encoder100AddMessage {
    public Encoder100MulticastAddToPlaylistMessage(object sender, IActiveQueueItem item, int insertIndex)
      : base(sender, item, insertIndex) { }
  }

  public class Encoder100UnicastAddToQueueMessage : Encoder100AddMessage {
    public Encoder100UnicastAddToQueueMessage(object sender, IActiveQueueItem item, int insertIndex)
      : base(sender, item, insertIndex) { }
  }

  public class Encoder100UnicastAddToPlaylistMessage : Encoder100AddMessage {
    public Encoder100UnicastAddToPlaylistMessage(object sender, IActiveQueueItem item, int insertIndex)
      : base(sender, item, insertIndex) { }
  }
}
