// Stands in for the MvvmCross 4.x Messenger plugin: IMvxMessenger/MvxMessenger, MvxMessage, MvxSubscriptionToken,
// MvxReference, its PluginLoader, and the plugin bootstrap types (MvxPluginBootstrapAction<T>).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Messenger.Subscriptions;

namespace MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            // The Messenger plugin's MvxMessage throws ArgumentNullException for a null sender.
            // This stub accepts null and stores it as the Sender.
            Sender = sender;
        }

        public object Sender { get; private set; }
    }

    /// <summary>
    /// Weak: the subscription lives as long as its token is referenced. Strong: until unsubscribed.
    /// </summary>
    public enum MvxReference
    {
        Weak,
        Strong
    }

    /// <summary>Returned by Subscribe; disposing it unsubscribes. It holds the action of a weak subscription.</summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _unsubscribe;
        private readonly object _keepAlive;

        public MvxSubscriptionToken(Guid id, Action unsubscribe, object keepAlive)
        {
            Id = id;
            _unsubscribe = unsubscribe;
            _keepAlive = keepAlive;
        }

        public Guid Id { get; private set; }

        public void Dispose() => _unsubscribe();
    }

    public interface IMvxMessenger
    {
        /// <summary>Delivered on the publishing thread.</summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;
        /// <summary>Delivered to the subscribers of TMessage.</summary>
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
        /// <summary>Delivered to the subscribers of the message's runtime type.</summary>
        void Publish(MvxMessage message);
        bool HasSubscriptionsForTag<TMessage>(string tag) where TMessage : MvxMessage;
    }

    public class MvxMessenger : IMvxMessenger
    {
        private readonly Dictionary<Type, Dictionary<Guid, MvxSubscription>> _subscriptions = new Dictionary<Type, Dictionary<Guid, MvxSubscription>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
            => Add(deliveryAction, reference, tag, action => action());

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
            => Add(deliveryAction, reference, tag, MvxMainThread.Run);

        public MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null) where TMessage : MvxMessage
            => Add(deliveryAction, reference, tag, action => Task.Run(action));

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
            => Remove(typeof(TMessage), token.Id);

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage => Publish(message, typeof(TMessage));

        public void Publish(MvxMessage message) => Publish(message, message.GetType());

        public bool HasSubscriptionsForTag<TMessage>(string tag) where TMessage : MvxMessage
            => Live(typeof(TMessage)).Any(s => s.Value.Tag == tag);

        private MvxSubscriptionToken Add<TMessage>(Action<TMessage> deliveryAction, MvxReference reference, string tag, Action<Action> deliver) where TMessage : MvxMessage
        {
            var id = Guid.NewGuid();
            var subscription = new MvxSubscription<TMessage>(deliveryAction, reference, tag, deliver);
            // When subscriptions of a message type are added or removed, the Messenger plugin also
            // publishes an MvxSubscriberChangeMessage. This stub never publishes one, so nothing
            // can listen for subscriber changes here.
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var ofType))
                    _subscriptions[typeof(TMessage)] = ofType = new Dictionary<Guid, MvxSubscription>();
                ofType[id] = subscription;
            }
            return new MvxSubscriptionToken(id, () => Remove(typeof(TMessage), id), reference == MvxReference.Weak ? deliveryAction : null);
        }

        private void Remove(Type messageType, Guid id)
        {
            lock (_subscriptions)
            {
                if (_subscriptions.TryGetValue(messageType, out var ofType))
                    ofType.Remove(id);
            }
        }

        /// <summary>A snapshot of the subscriptions of a type whose action is still alive.</summary>
        private List<KeyValuePair<Guid, MvxSubscription>> Live(Type messageType)
        {
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(messageType, out var ofType))
                    return new List<KeyValuePair<Guid, MvxSubscription>>();
                return ofType.Where(s => s.Value.IsAlive).ToList();
            }
        }

        private void Publish(MvxMessage message, Type messageType)
        {
            List<KeyValuePair<Guid, MvxSubscription>> subscriptions;
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(messageType, out var ofType))
                    return;
                subscriptions = ofType.ToList();
            }
            foreach (var subscription in subscriptions)
            {
                // A weak subscription whose action was collected is dropped.
                if (!subscription.Value.Deliver(message))
                    Remove(messageType, subscription.Key);
            }
        }
    }

    /// <summary>Registers an MvxMessenger as IMvxMessenger unless one is registered already.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <summary>
        /// The plugin's loader registers a new hub the first time it is loaded, using a flag on the
        /// loader. This stub checks the container instead, so an IMvxMessenger that is already
        /// registered is kept.
        /// </summary>
        public void EnsureLoaded()
        {
            if (!Mvx.CanResolve<IMvxMessenger>())
                Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessenger());
        }
    }
}

namespace MvvmCross.Plugins.Messenger.Subscriptions
{
    internal abstract class MvxSubscription
    {
        public string Tag { get; protected set; }
        public abstract bool IsAlive { get; }
        /// <summary>False when the action is gone.</summary>
        public abstract bool Deliver(MvxMessage message);
    }

    internal sealed class MvxSubscription<TMessage> : MvxSubscription where TMessage : MvxMessage
    {
        private readonly Action<TMessage> _strong;
        private readonly WeakReference<Action<TMessage>> _weak;
        private readonly Action<Action> _deliver;

        public MvxSubscription(Action<TMessage> action, MvxReference reference, string tag, Action<Action> deliver)
        {
            if (reference == MvxReference.Strong)
                _strong = action;
            else
                _weak = new WeakReference<Action<TMessage>>(action);
            Tag = tag;
            _deliver = deliver;
        }

        public override bool IsAlive => _strong != null || _weak.TryGetTarget(out _);

        public override bool Deliver(MvxMessage message)
        {
            var action = _strong;
            if (action == null && !_weak.TryGetTarget(out action))
                return false;
            _deliver(() => action((TMessage)message));
            return true;
        }
    }
}

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    /// <summary>Run by the setup for each bootstrap action class found in the UI assembly.</summary>
    public interface IMvxBootstrapAction
    {
        void Run();
    }

    public class MvxPluginBootstrapAction<TLoader> : IMvxBootstrapAction where TLoader : IMvxPluginLoader, new()
    {
        /// <summary>
        /// The framework's bootstrap action loads the plugin through the registered
        /// IMvxPluginManager. This stub skips the plugin manager and calls EnsureLoaded on a new
        /// loader each time Run is called.
        /// </summary>
        public virtual void Run() => new TLoader().EnsureLoaded();
    }
}
