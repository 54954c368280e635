/*
 * Keeps a bounded list of console messages received over the messenger, one that views can bind
 * to, and can write the list to a file. Messages arrive on a thread pool thread and are moved onto
 * the WPF dispatcher before the collection is touched. Once the count passes the MaxLogMessages
 * setting, the oldest entry is dropped.
 */
using ObsaLix.Core.Messaging;
using ObsaLix.Core.Services;
using ObsaLix.Core.Stores.IO;
using MvvmCross.Plugins.Messenger;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ObsaLix.WPF.Services
{
    public class ConsoleMessageService : IConsoleMessageService
    {
        public ObservableCollection<string> Messages { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Kept in a field because an MvvmCross messenger subscription lasts only as long as its
        /// token is referenced.
        /// </summary>
        private MvxSubscriptionToken _messageProcessorConsoleMessageToken;


        public ConsoleMessageService(IApplicationService applicationService, IMvxMessenger messenger, IFileStore fileStore)
        {
            this.ApplicationService = applicationService;
            this.Messenger = messenger;
            this.FileStore = fileStore;

            _messageProcessorConsoleMessageToken = this.Messenger.SubscribeOnThreadPoolThread<MessageProcessorConsoleMessage>(OnMessageProcessorConsoleMessage);
        }

        public IApplicationService ApplicationService { get; private set; }

        public IMvxMessenger Messenger { get; private set; }

        public IFileStore FileStore { get; private set; }


        private void OnMessageProcessorConsoleMessage(MessageProcessorConsoleMessage obj)
        {            
            // Messages is an ObservableCollection that views may bind to, so it is changed only on
            // the dispatcher thread; Invoke blocks the pool thread until the re-entered call
            // finishes.
            if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => this.OnMessageProcessorConsoleMessage(obj));
                return;
            }

            this.Messages.Add(obj.ConsoleMessage);
            // For example, with MaxLogMessages at 500, adding the 501st message removes index 0,
            // the oldest entry.
            if (this.Messages.Count > this.ApplicationService.ApplicationSettings.MaxLogMessages)
                this.Messages.RemoveAt(0);            
        }

        public async Task SaveConsoleLogAsync(string filename)
        {
            // Passing true truncates an existing file, so each save replaces the previous log
            // rather than appending to it.
            using (var s = this.FileStore.OpenFileWrite(filename, true))
            {
                using (StreamWriter sw = new StreamWriter(s))
                {
                    //take a copy so new messages don't disturb the enumeration
                    List<string> msgs = this.Messages.ToList();
                    foreach (string msg in msgs)
                    {
                        await sw.WriteLineAsync(msg);
                    }
                }
            }
        }
    }
}
