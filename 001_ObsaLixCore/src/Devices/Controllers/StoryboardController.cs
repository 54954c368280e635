using System;
using System.Collections.Generic;
using System.Linq;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;
using ObsaLix.Core.Devices.Scoping;

namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Implement IStoryboardController to provide storyboard functions.
    /// </summary>
    public class StoryboardController : PushPullController, IStoryboardController
    {
        /// <summary>
        /// Indicates the order in which this controller is Pulled.
        /// </summary>
        public override int PullOrder
        {
            // Pull and push both use 1000 to place this controller in the order relative to the
            // other controllers.
            get { return 1000; }
        }

        /// <summary>
        /// Indicates the order in which this controller is Pushed.
        /// </summary>
        public override int PushOrder
        {
            get { return 1000; }
        }

        /// <summary>
        /// Pull the Storyboards of all devices in scope.
        /// </summary>
        /// <returns></returns>
        protected async override System.Threading.Tasks.Task OnPullAsync()
        {
            await GetAsync();
        }

        /// <summary>
        /// Push all Storyboards.
        /// </summary>
        /// <returns></returns>
        protected async override System.Threading.Tasks.Task OnPushAsync()
        {
            await PutAsync();
        }

        /// <summary>
        /// Get all Storyboards of all devices in scope. This method is called by OnPullAsync.
        /// </summary>
        /// <returns>Awaitable Task.</returns>
        public async System.Threading.Tasks.Task GetAsync()
        {
            // The storyboard list is cleared before the read, so a failed or partial read leaves
            // it empty or partial rather than merged with stale entries.
            Device.Configuration.Storyboards.Clear();

            IMessage response = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "Stbds" }, true, true);

            foreach (var storyboard in response.Response)
            {
                int number;
                // Lines that do not carry a "Stbd" item number are skipped.
                if (Device.TryGetItemNumber(storyboard, "Stbd", out number))
                {
                    // Storyboards are read one at a time, each awaited in turn, so they are added
                    // in the order the processor lists them.
                    var item = await GetAsync(number);
                    Device.Configuration.Storyboards.Add(item);
                }
            }
        }

        /// <summary>
        /// Get a specific Storyboard by number.
        /// </summary>
        /// <param name="number">The Storyboard number.</param>
        /// <returns>A task encapsulating the operation, providing the Storyboard.</returns>
        protected async System.Threading.Tasks.Task<Storyboard> GetAsync(int number)
        {
            var response = await
                MessageProcessor.SendWaitResponseAsync(new ReadMessage
                { CommandText = string.Format(Storyboard.NameFormat, number) });
            var item = ModelBuilder.Create<Storyboard>(With.Parameters.Create(Device.Configuration));
            item.Number = number;
            var element = Device.MakeXElement("Storyboard", response);
            item.Deserialise(element, Device, Device.Configuration, false);
            // A storyboard with an empty name is still added, but its keyframes are not read.
            if (item.Name != string.Empty)
            {
                await OnLoadStoryboardChildren(item);
            }

            return item;
        }

        /// <summary>
        /// Called when a specific Storyboard has been found during deserialisation. This method creates the contained items.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected virtual async System.Threading.Tasks.Task OnLoadStoryboardChildren(Storyboard item)
        {
            await GetStoryBoardKeyframes(item);
        }

        /// <summary>
        /// Reads the Storyboard's Keyframes.
        /// </summary>
        /// <param name="storyBoard">The Storyboard to be read.</param>
        /// <returns>Task encapsulating the operation.</returns>
        protected async System.Threading.Tasks.Task GetStoryBoardKeyframes(Storyboard storyBoard)
        {
            var cm = await MessageProcessor.SendWaitResponseAsync(new ReadMessage {
                CommandText = string.Format("Stbds.Stbd{0}.Kfrms", storyBoard.Number) });

            foreach (var kf in cm.Response)
            {
                int number;
                if (Device.TryGetItemNumber(kf, "Kfrm", out number))
                {
                    string kfItem;
                    string kfValue;
                    // Keyframe lines with no property value, or whose value is the processor's
                    // null marker, are skipped, so empty slots do not become keyframes.
                    if (!kf.TryExtractPropertyValue(out kfItem, out kfValue))
                        continue;
                    if (kfValue == DaltalinBase.NULL)
                        continue;
                    var keyFrame = ModelBuilder.Create<Keyframe>(With.Parameters.Create(Device.Configuration));
                    // The keyframe is kept as the raw value string and is written back unchanged
                    // by PutStoryboardKeyframeAsync.
                    keyFrame.StringList = kfValue;
                    storyBoard.Animations.Add(keyFrame);
                }
            }
        }

        /// <summary>
        /// Put all Storyboards to a Device
        /// </summary>
        /// <returns>Awaitable Task.</returns>
        public async System.Threading.Tasks.Task PutAsync()
        {
            // Storyboards are pushed one after another; each waits for its own responses before
            // the next starts.
            foreach (var storyboard in Device.Configuration.Storyboards)
            {
                await PutAsync(storyboard);
            }
        }

        /// <summary>
        /// Put a Storyboard to a Device.
        /// </summary>
        /// <param name="storyboard"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task PutAsync(Storyboard storyboard)
        {
            // If the Storyboard has changed or synchronisation is forced then clear it first.
            if (storyboard.HasChanges() || Device.SynchronizationMode == SynchronizationMode.FullSyncRequired)
            {
                // The storyboard is removed on the processor before anything is resent, so
                // keyframes left over from an earlier, longer version cannot survive alongside the
                // new ones.
                await ResetAsync(storyboard.Number);
            
                // An undefined storyboard is only removed, never resent or saved, so clearing its
                // definition locally deletes it on the processor on the next push.
                if (storyboard.IsDefined)
                {
                    // The resend, keyframe writes and save all run inside this scope; keep them
                    // together so the device is marked as needing a full sync while the storyboard
                    // is being rebuilt.
                    using (new ForceFullSyncRequired(Device))
                    {
                        await Device.PutObject(storyboard);
                        await PutStoryBoardKeyFrames(storyboard);
                        // Saving comes last, after every keyframe has been written, so the stored
                        // copy holds the complete storyboard.
                        await SaveAsync(storyboard.Number);
                    }
                }
            }
        }

        /// <summary>
        /// Put a Storyboard's Keyframes to a Device.
        /// </summary>
        /// <param name="storyboard"></param>
        /// <returns></returns>
        protected async System.Threading.Tasks.Task PutStoryBoardKeyFrames(Storyboard storyboard)
        {
            // Keyframe numbers on the processor start at 1 and are assigned by position in
            // FlattenedKeyframes, not taken from the keyframe itself; three keyframes are written
            // as Kfrm1, Kfrm2 and Kfrm3.
            int index = 1;
            foreach (var kf in storyboard.FlattenedKeyframes)
            {
                await PutStoryboardKeyframeAsync(kf, storyboard.Number, index++);
            }
        }

        /// <summary>
        /// Put a Storyboard Keyframe.
        /// </summary>
        /// <param name="item">The Keyframe to be Put.</param>
        /// <param name="storyboardNumber">The owning Storyboard number.</param>
        /// <param name="keyframeNumber">The Keyframe number.</param>
        /// <returns>Task encapsulating the operation.</returns>
        protected async System.Threading.Tasks.Task PutStoryboardKeyframeAsync(Keyframe item, int storyboardNumber, int keyframeNumber)
        {
            await MessageProcessor.SendWaitResponseAsync(new WriteMessage {
                CommandText = string.Format("Stbds.Stbd{0}.Kfrms.Kfrm{1} = {2}", storyboardNumber, keyframeNumber, item.StringList)
            });
        }

        /// <summary>
        /// Reset the Storyboard. (Clear all values.)
        /// </summary>
        /// <param name="number">The number of the Storyboard to reset.</param>
        /// <returns>An awaitable Task</returns>
        public async System.Threading.Tasks.Task ResetAsync(int number)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage 
            { CommandText = string.Format("Stbds.Stbd{0}.Remove()", number) });
        }

        /// <summary>
        /// Save the Storyboard.
        /// </summary>
        /// <param name="number">The number of the Storyboard to save.</param>
        /// <returns>An awaitable Task</returns>
        public async System.Threading.Tasks.Task SaveAsync(int number)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage 
            { CommandText = string.Format("Stbds.Stbd{0}.Save()", number) });
        }

        /// <summary>
        /// Take the Preset. (Recall a CORIOmaster Preset.)
        /// </summary>
        /// <param name="presetNumber">The Preset number.</param>
        /// <returns>An awaitable Task</returns>
        public async System.Threading.Tasks.Task TakePreset(int presetNumber)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage {
                CommandText = string.Format("Preset.Take = {0}", presetNumber)
            });
        }

        /// <summary>
        /// Remove the Preset files.
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task RemovePresetFiles()
        {
            IMessage response = await MessageProcessor.SendWaitResponseAsync(new CommandMessage
            {
                CommandText = string.Format("Preset.RemovePresetFiles()")
            });

            // Only the first error's description is carried by the exception; any further errors
            // are not reported.
            if (response.HasErrors)
                throw new RemovePresetFilesFailedException(response.Errors.First().Description);
        }
    }
}
