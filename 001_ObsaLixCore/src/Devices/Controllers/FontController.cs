/*
 * Pulls the device's font list into the configuration by sending one list command and building a
 * font model from each line of the reply; this controller overrides only the pull step, so fonts
 * are read but never written back.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace ObsaLix.Core.Devices.Controllers
{
    public class FontController : PushPullController, IFontController
    {
        public override int PullOrder
        {
            get
            {
                return 430;
            }
        }

        public override int PushOrder
        {
            get
            {
                return 430;
            }
        }

        protected override Task OnPullAsync()
        {
            return this.GetAsync();
        }

        /// <summary>
        /// The list is cleared before the query, so if the command or the parsing throws, the
        /// configuration keeps only the fonts added up to that point.
        /// </summary>
        public async Task GetAsync()
        {
            // Clear the existing list
            this.Device.Configuration.Resources.Fonts.Clear();

            // Get the list of fonts
            Messaging.Messages.IMessage lResponse = await this.MessageProcessor.SendWaitResponseAsync(new Messaging.Messages.CommandMessage() { CommandText = "Resources.Fonts.ListFonts()" });
            foreach (string lFontList in lResponse.Response)
            {
                // Each reply line is a comma-separated name and size; for example, the line
                // "Name,12" gives the font name Name and the size 12.
                string[] lFont = Extensions.StringExtensions.SplitCSV(lFontList);
                string lFontName = lFont[0];
                // int.Parse throws on a size that is not a number, and that ends the whole pull.
                int lFontSize = int.Parse(lFont[1]);

                Model.Font lListedFont = this.ModelBuilder.Create<Model.Font>(new Data.CustomTypeArguments<string, int>(lFontName, lFontSize));
                this.Device.Configuration.Resources.Fonts.Add(lListedFont);
            }
        }
    }
}
