/*
 * Holds the fixed description of one device model: its name, model ID, input, output, slot and
 * window limits, and feature flags. It also holds the window quality provider, the access tokens
 * each user role may use, and the model builder. Subclasses fill these in from their constructors,
 * and ProductVariantFactory picks the subclass whose attribute matches a device's model ID. The
 * four audio sub-features store their own flag, but their getters also require SupportsAudio.
 */
using System.Collections.Generic;

using ObsaLix.Core.Model.Security;
using ObsaLix.Core.Model.WindowProviders;

using System.Diagnostics.CodeAnalysis;

namespace ObsaLix.Core.Devices.Variants
{
    /// <summary>
    /// Base class for all product variants
    /// </summary>
    public abstract class BaseProductVariant
    {

        #region Properties

        public string RootName { get; set; }
        public string Name { get; set; }
        public string Model { get; set; }
        public int MaxInputs { get; set; }
        public int MaxOutputs { get; set; }
        public int NumberOfSlots { get; set; }
        public int MaxWindows { get; set; }
        /// <summary>
        /// Each shown subclass keeps this default except MWPProductVariant, which does not set it
        /// either; only MaxWindowsOnCanvas is changed there, to 8.
        /// </summary>
        public int MaxPreviewWindows { get; set; } = 16;
        public int MaxWindowsOnCanvas { get; set; } = 14;

        private bool _supportsAudioBar;
        public bool SupportsAudioBar
        {
            // The stored flag is ANDed with SupportsAudio when read, so the order in which a
            // constructor sets the two makes no difference. C3510ProductVariant sets
            // SupportsAudioBar before SupportsAudio and still reads true.
            get { return _supportsAudioBar && SupportsAudio; }
            set { _supportsAudioBar = value; }
        }


        private bool _supportsAudioTab;
        public bool SupportsAudioTab
        {
            get { return _supportsAudioTab && SupportsAudio; }
            set { _supportsAudioTab = value; }
        }


        private bool _supportsAudioWindowOutputHintName;
        public bool SupportsAudioWindowOutputHintName
        {
            get { return _supportsAudioWindowOutputHintName && SupportsAudio; }
            set { _supportsAudioWindowOutputHintName = value; }
        }

        private bool _supportsAudioFollowingWindowHint;

        public bool SupportsAudioFollowingWindowHint
        {
            get { return _supportsAudioFollowingWindowHint && SupportsAudio; }
            set { _supportsAudioFollowingWindowHint = value; }
        }

        
        public bool SupportsAudio { get; set; }
        public bool HasFrontPanel { get; set; }
        public bool SupportsFrontPanelButtonMapping { get; set; }
        public bool SupportsFrontPanelBrightness { get; set; }
        public bool SupportsStandby { get; set; }

        /// <summary>
        /// Gets the Provider for Fixed Window Quality
        /// </summary>
        public WindowQualityProvider WindowQualityProvider { get; set; }

        /// <summary>
        /// Gets the access tokens allowed for this product variant
        /// </summary>
        public List<BaseSecurityAccessToken> AllowedAccessTokens { get; } = new List<BaseSecurityAccessToken>();

        public CORIOmaster Configuration { get; set; }

        /// <summary>
        /// MWPProductVariant replaces this default with an MWPModelBuilder.
        /// </summary>
        public IModelBuilder ModelBuilder { get; set; }= new ModelBuilder();

        #endregion
    }

}
