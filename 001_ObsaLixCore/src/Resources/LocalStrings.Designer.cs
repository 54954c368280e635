namespace ObsaLix.Core.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   Resurssiluokka paikallistettyjen merkkijonojen jne. hakuun.
    /// </summary>
    // Tämä luokka on luotu automaattisesti StronglyTypedResourceBuilder
    // -työkalurakenteen avulla resurssitiedostosta, joka on määritetty
    // komentorivin avulla. Jos haluat lisätä tai poistaa jotakin, muokkaa .ResX-
    // tiedostoa ja suorita sitten ResGen uudelleen komentorivin /str vaihtoehdolla 
    // tai muodosta Visual Studio -ympäristön avulla projektisi uudelleen.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class LocalStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public LocalStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObsaLix.Core.Resources.LocalStrings", typeof(LocalStrings).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddDisplay {
            get {
                return ResourceManager.GetString("AddDisplay", resourceCulture);
            }
        }
        
        public static string AddDisplay_LabelOutput {
            get {
                return ResourceManager.GetString("AddDisplay_LabelOutput", resourceCulture);
            }
        }
        
        public static string AddDisplay_Title {
            get {
                return ResourceManager.GetString("AddDisplay_Title", resourceCulture);
            }
        }
        
        public static string AddSource_LabelInput {
            get {
                return ResourceManager.GetString("AddSource_LabelInput", resourceCulture);
            }
        }
        
        public static string AddSource_Title {
            get {
                return ResourceManager.GetString("AddSource_Title", resourceCulture);
            }
        }
        
        public static string AliasAlreadyInUse {
            get {
                return ResourceManager.GetString("AliasAlreadyInUse", resourceCulture);
            }
        }
        
        public static string AliasFormatInformation {
            get {
                return ResourceManager.GetString("AliasFormatInformation", resourceCulture);
            }
        }
        
        public static string AllUsed {
            get {
                return ResourceManager.GetString("AllUsed", resourceCulture);
            }
        }
        
        public static string AnyFile {
            get {
                return ResourceManager.GetString("AnyFile", resourceCulture);
            }
        }
        
        public static string Application_AskToClose {
            get {
                return ResourceManager.GetString("Application_AskToClose", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BlackLevelBoost {
            get {
                return ResourceManager.GetString("BlackLevelBoost", resourceCulture);
            }
        }
        
        public static string Blue {
            get {
                return ResourceManager.GetString("Blue", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string COM {
            get {
                return ResourceManager.GetString("COM", resourceCulture);
            }
        }
        
        public static string Command {
            get {
                return ResourceManager.GetString("Command", resourceCulture);
            }
        }
        
        public static string ConfigurationDefaultName {
            get {
                return ResourceManager.GetString("ConfigurationDefaultName", resourceCulture);
            }
        }
        
        public static string ConfigurationFiles {
            get {
                return ResourceManager.GetString("ConfigurationFiles", resourceCulture);
            }
        }
        
        public static string ConfigurationManagement_Question_DeleteConfiguration {
            get {
                return ResourceManager.GetString("ConfigurationManagement_Question_DeleteConfiguration", resourceCulture);
            }
        }
        
        public static string ConfigurationManagement_RestoreSuccessMessage {
            get {
                return ResourceManager.GetString("ConfigurationManagement_RestoreSuccessMessage", resourceCulture);
            }
        }
        
        public static string ConfigurationManagement_RestoreSuccessTitle {
            get {
                return ResourceManager.GetString("ConfigurationManagement_RestoreSuccessTitle", resourceCulture);
            }
        }
        
        public static string ConfigurationManagement_Title {
            get {
                return ResourceManager.GetString("ConfigurationManagement_Title", resourceCulture);
            }
        }
        
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }
        
        public static string ConfigureNetwork_SaveNetworkConfiguration {
            get {
                return ResourceManager.GetString("ConfigureNetwork_SaveNetworkConfiguration", resourceCulture);
            }
        }
        
        public static string ConfigureNetwork_Title {
            get {
                return ResourceManager.GetString("ConfigureNetwork_Title", resourceCulture);
            }
        }
        
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        public static string Connected {
            get {
                return ResourceManager.GetString("Connected", resourceCulture);
            }
        }
        
        public static string ConnectedTo {
            get {
                return ResourceManager.GetString("ConnectedTo", resourceCulture);
            }
        }
        
        public static string ConnectError_DeviceOffline {
            get {
                return ResourceManager.GetString("ConnectError_DeviceOffline", resourceCulture);
            }
        }
        
        public static string ConnectError_FailedToConnect {
            get {
                return ResourceManager.GetString("ConnectError_FailedToConnect", resourceCulture);
            }
        }
        
        public static string ConnectError_IncorrectFirmwareVersion {
            get {
                return ResourceManager.GetString("ConnectError_IncorrectFirmwareVersion", resourceCulture);
            }
        }
        
        public static string ConnectError_IPConfigFailed {
            get {
                return ResourceManager.GetString("ConnectError_IPConfigFailed", resourceCulture);
            }
        }
        
        public static string ConnectError_LoginFailed {
            get {
                return ResourceManager.GetString("ConnectError_LoginFailed", resourceCulture);
            }
        }
        
        public static string ConnectError_NeedCredentials {
            get {
                return ResourceManager.GetString("ConnectError_NeedCredentials", resourceCulture);
            }
        }
        
        public static string ConnectError_OtherUserLoggedIn {
            get {
                return ResourceManager.GetString("ConnectError_OtherUserLoggedIn", resourceCulture);
            }
        }
        
        public static string ConnectError_Title {
            get {
                return ResourceManager.GetString("ConnectError_Title", resourceCulture);
            }
        }
        
        public static string ConnectingToCORIOmasterMessage {
            get {
                return ResourceManager.GetString("ConnectingToCORIOmasterMessage", resourceCulture);
            }
        }
        
        public static string ConnectionProblemMessage {
            get {
                return ResourceManager.GetString("ConnectionProblemMessage", resourceCulture);
            }
        }
        
        public static string ConnectionStatus_ConfiguringNetwork {
            get {
                return ResourceManager.GetString("ConnectionStatus_ConfiguringNetwork", resourceCulture);
            }
        }
        
        public static string ConnectionStatus_In_Use {
            get {
                return ResourceManager.GetString("ConnectionStatus_In_Use", resourceCulture);
            }
        }
        
        public static string ConnectionStatus_Offline {
            get {
                return ResourceManager.GetString("ConnectionStatus_Offline", resourceCulture);
            }
        }
        
        public static string ConnectionStatus_Updating_Phase1 {
            get {
                return ResourceManager.GetString("ConnectionStatus_Updating_Phase1", resourceCulture);
            }
        }
        
        public static string ConnectionStatus_Updating_Phase2 {
            get {
                return ResourceManager.GetString("ConnectionStatus_Updating_Phase2", resourceCulture);
            }
        }
        
        public static string ConnectionsTitle {
            get {
                return ResourceManager.GetString("ConnectionsTitle", resourceCulture);
            }
        }
        
        public static string ConnectionUserAutoLoggedOutMessage {
            get {
                return ResourceManager.GetString("ConnectionUserAutoLoggedOutMessage", resourceCulture);
            }
        }
        
        public static string ConnectionUserAutoLoggedOutTitle {
            get {
                return ResourceManager.GetString("ConnectionUserAutoLoggedOutTitle", resourceCulture);
            }
        }
        
        public static string ConnectProgress_ConfiguringIP {
            get {
                return ResourceManager.GetString("ConnectProgress_ConfiguringIP", resourceCulture);
            }
        }
        
        public static string ConnectProgress_Connecting {
            get {
                return ResourceManager.GetString("ConnectProgress_Connecting", resourceCulture);
            }
        }
        
        public static string ConnectProgress_Disconnected {
            get {
                return ResourceManager.GetString("ConnectProgress_Disconnected", resourceCulture);
            }
        }
        
        public static string ConnectProgress_LoggingIn {
            get {
                return ResourceManager.GetString("ConnectProgress_LoggingIn", resourceCulture);
            }
        }
        
        public static string ConnectTo_Title {
            get {
                return ResourceManager.GetString("ConnectTo_Title", resourceCulture);
            }
        }
        
        public static string ConnectToDevice {
            get {
                return ResourceManager.GetString("ConnectToDevice", resourceCulture);
            }
        }
        
        public static string ConnectToDevice_WarnAdminPasswordMessage {
            get {
                return ResourceManager.GetString("ConnectToDevice_WarnAdminPasswordMessage", resourceCulture);
            }
        }
        
        public static string ConnectToDevice_WarnAdminPasswordTitle {
            get {
                return ResourceManager.GetString("ConnectToDevice_WarnAdminPasswordTitle", resourceCulture);
            }
        }
        
        public static string ConnectToDiscoveredNetworkDevice_Title {
            get {
                return ResourceManager.GetString("ConnectToDiscoveredNetworkDevice_Title", resourceCulture);
            }
        }
        
        public static string ConnectToNetworkDevice_ErrorIPFormat {
            get {
                return ResourceManager.GetString("ConnectToNetworkDevice_ErrorIPFormat", resourceCulture);
            }
        }
        
        public static string ConnectToNetworkDevice_Title {
            get {
                return ResourceManager.GetString("ConnectToNetworkDevice_Title", resourceCulture);
            }
        }
        
        public static string ConnectToSerialDevice_ConnectToDevice {
            get {
                return ResourceManager.GetString("ConnectToSerialDevice_ConnectToDevice", resourceCulture);
            }
        }
        
        public static string ConnectToSerialDevice_NoSerialPort {
            get {
                return ResourceManager.GetString("ConnectToSerialDevice_NoSerialPort", resourceCulture);
            }
        }
        
        public static string ConnectToSerialDevice_SerialPort {
            get {
                return ResourceManager.GetString("ConnectToSerialDevice_SerialPort", resourceCulture);
            }
        }
        
        public static string ConnectToSerialDevice_Title {
            get {
                return ResourceManager.GetString("ConnectToSerialDevice_Title", resourceCulture);
            }
        }
        
        public static string ObsaLix {
            get {
                return ResourceManager.GetString("ObsaLix", resourceCulture);
            }
        }
        
        public static string ObsaLixInteractiveConsole {
            get {
                return ResourceManager.GetString("ObsaLixInteractiveConsole", resourceCulture);
            }
        }
        
        public static string Crash {
            get {
                return ResourceManager.GetString("Crash", resourceCulture);
            }
        }
        
        public static string CreateDisplayEquipment {
            get {
                return ResourceManager.GetString("CreateDisplayEquipment", resourceCulture);
            }
        }
        
        public static string CreateSourceEquipment {
            get {
                return ResourceManager.GetString("CreateSourceEquipment", resourceCulture);
            }
        }
        
        public static string CutAllToBlack {
            get {
                return ResourceManager.GetString("CutAllToBlack", resourceCulture);
            }
        }
        
        public static string Dashboard {
            get {
                return ResourceManager.GetString("Dashboard", resourceCulture);
            }
        }
        
        public static string DataFiles {
            get {
                return ResourceManager.GetString("DataFiles", resourceCulture);
            }
        }
        
        public static string DataRetrievalCompleteMessage {
            get {
                return ResourceManager.GetString("DataRetrievalCompleteMessage", resourceCulture);
            }
        }
        
        public static string DefaultLogFileName {
            get {
                return ResourceManager.GetString("DefaultLogFileName", resourceCulture);
            }
        }
        
        public static string DefaultResolution {
            get {
                return ResourceManager.GetString("DefaultResolution", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Depth {
            get {
                return ResourceManager.GetString("Depth", resourceCulture);
            }
        }
        
        public static string DeviceInfoToTextConverter_IP {
            get {
                return ResourceManager.GetString("DeviceInfoToTextConverter_IP", resourceCulture);
            }
        }
        
        public static string DeviceInfoToTextConverter_SerialNumber {
            get {
                return ResourceManager.GetString("DeviceInfoToTextConverter_SerialNumber", resourceCulture);
            }
        }
        
        public static string DeviceManager_AdminOnlyMessage {
            get {
                return ResourceManager.GetString("DeviceManager_AdminOnlyMessage", resourceCulture);
            }
        }
        
        public static string DeviceManager_ConnectVia {
            get {
                return ResourceManager.GetString("DeviceManager_ConnectVia", resourceCulture);
            }
        }
        
        public static string DeviceManager_NewConnection {
            get {
                return ResourceManager.GetString("DeviceManager_NewConnection", resourceCulture);
            }
        }
        
        public static string DeviceManager_NewConnection_ExistingIPAddress {
            get {
                return ResourceManager.GetString("DeviceManager_NewConnection_ExistingIPAddress", resourceCulture);
            }
        }
        
        public static string DeviceManager_NewConnection_Group {
            get {
                return ResourceManager.GetString("DeviceManager_NewConnection_Group", resourceCulture);
            }
        }
        
        public static string DeviceManager_NewConnection_IPAddress {
            get {
                return ResourceManager.GetString("DeviceManager_NewConnection_IPAddress", resourceCulture);
            }
        }
        
        public static string DeviceManager_NewConnection_Name {
            get {
                return ResourceManager.GetString("DeviceManager_NewConnection_Name", resourceCulture);
            }
        }
        
        public static string DeviceManager_NewConnection_Name_Hint {
            get {
                return ResourceManager.GetString("DeviceManager_NewConnection_Name_Hint", resourceCulture);
            }
        }
        
        public static string DeviceManager_NewGroup {
            get {
                return ResourceManager.GetString("DeviceManager_NewGroup", resourceCulture);
            }
        }
        
        public static string DeviceManager_NewGroup_Guide {
            get {
                return ResourceManager.GetString("DeviceManager_NewGroup_Guide", resourceCulture);
            }
        }
        
        public static string DeviceManager_NoPullApplied {
            get {
                return ResourceManager.GetString("DeviceManager_NoPullApplied", resourceCulture);
            }
        }
        
        public static string DeviceManager_Question_DeleteConnection {
            get {
                return ResourceManager.GetString("DeviceManager_Question_DeleteConnection", resourceCulture);
            }
        }
        
        public static string DeviceManager_Question_DeleteGroup {
            get {
                return ResourceManager.GetString("DeviceManager_Question_DeleteGroup", resourceCulture);
            }
        }
        
        public static string DeviceManager_ToolTip_DeleteGroup {
            get {
                return ResourceManager.GetString("DeviceManager_ToolTip_DeleteGroup", resourceCulture);
            }
        }
        
        public static string DeviceManager_ToolTip_RenameGroup {
            get {
                return ResourceManager.GetString("DeviceManager_ToolTip_RenameGroup", resourceCulture);
            }
        }
        
        public static string DeviceMediatorActionState_FileTransferring {
            get {
                return ResourceManager.GetString("DeviceMediatorActionState_FileTransferring", resourceCulture);
            }
        }
        
        public static string DeviceMediatorActionState_InstallingSoftware {
            get {
                return ResourceManager.GetString("DeviceMediatorActionState_InstallingSoftware", resourceCulture);
            }
        }
        
        public static string DeviceMediatorActionState_Pulling {
            get {
                return ResourceManager.GetString("DeviceMediatorActionState_Pulling", resourceCulture);
            }
        }
        
        public static string DeviceMediatorActionState_Pushing {
            get {
                return ResourceManager.GetString("DeviceMediatorActionState_Pushing", resourceCulture);
            }
        }
        
        public static string DeviceMediatorActionState_UnpackingSoftware {
            get {
                return ResourceManager.GetString("DeviceMediatorActionState_UnpackingSoftware", resourceCulture);
            }
        }
        
        public static string DeviceMediatorConnectionState_Connected {
            get {
                return ResourceManager.GetString("DeviceMediatorConnectionState_Connected", resourceCulture);
            }
        }
        
        public static string DeviceMediatorConnectionState_Disconnected {
            get {
                return ResourceManager.GetString("DeviceMediatorConnectionState_Disconnected", resourceCulture);
            }
        }
        
        public static string DHCP {
            get {
                return ResourceManager.GetString("DHCP", resourceCulture);
            }
        }
        
        public static string DirectoryConfigurations {
            get {
                return ResourceManager.GetString("DirectoryConfigurations", resourceCulture);
            }
        }
        
        public static string DirectoryObsaLix {
            get {
                return ResourceManager.GetString("DirectoryObsaLix", resourceCulture);
            }
        }
        
        public static string DirectoryEquipment {
            get {
                return ResourceManager.GetString("DirectoryEquipment", resourceCulture);
            }
        }
        
        public static string DirectoryTemplates {
            get {
                return ResourceManager.GetString("DirectoryTemplates", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration {
            get {
                return ResourceManager.GetString("DisplayConfiguration", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_BezelBottom {
            get {
                return ResourceManager.GetString("DisplayConfiguration_BezelBottom", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_BezelLeft {
            get {
                return ResourceManager.GetString("DisplayConfiguration_BezelLeft", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_BezelRight {
            get {
                return ResourceManager.GetString("DisplayConfiguration_BezelRight", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_BezelTop {
            get {
                return ResourceManager.GetString("DisplayConfiguration_BezelTop", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_ColorScale {
            get {
                return ResourceManager.GetString("DisplayConfiguration_ColorScale", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_DisplayGlobalLogo {
            get {
                return ResourceManager.GetString("DisplayConfiguration_DisplayGlobalLogo", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_DisplayType {
            get {
                return ResourceManager.GetString("DisplayConfiguration_DisplayType", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_Equipment {
            get {
                return ResourceManager.GetString("DisplayConfiguration_Equipment", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_FixedName {
            get {
                return ResourceManager.GetString("DisplayConfiguration_FixedName", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_Framelock {
            get {
                return ResourceManager.GetString("DisplayConfiguration_Framelock", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_FramelockFrameRateWarning {
            get {
                return ResourceManager.GetString("DisplayConfiguration_FramelockFrameRateWarning", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_FramelockResolutionWarning {
            get {
                return ResourceManager.GetString("DisplayConfiguration_FramelockResolutionWarning", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_FramelockSameModuleWarning {
            get {
                return ResourceManager.GetString("DisplayConfiguration_FramelockSameModuleWarning", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_Genlock {
            get {
                return ResourceManager.GetString("DisplayConfiguration_Genlock", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_GenlockSource {
            get {
                return ResourceManager.GetString("DisplayConfiguration_GenlockSource", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_HDCPDownstream {
            get {
                return ResourceManager.GetString("DisplayConfiguration_HDCPDownstream", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_HDCPStatus {
            get {
                return ResourceManager.GetString("DisplayConfiguration_HDCPStatus", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_HDMI {
            get {
                return ResourceManager.GetString("DisplayConfiguration_HDMI", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_LockMode {
            get {
                return ResourceManager.GetString("DisplayConfiguration_LockMode", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_LockSource {
            get {
                return ResourceManager.GetString("DisplayConfiguration_LockSource", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_LockSourceWarning {
            get {
                return ResourceManager.GetString("DisplayConfiguration_LockSourceWarning", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_LockStatus {
            get {
                return ResourceManager.GetString("DisplayConfiguration_LockStatus", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_Name {
            get {
                return ResourceManager.GetString("DisplayConfiguration_Name", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_OutputType {
            get {
                return ResourceManager.GetString("DisplayConfiguration_OutputType", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_Resolution {
            get {
                return ResourceManager.GetString("DisplayConfiguration_Resolution", resourceCulture);
            }
        }
        
        public static string DisplayConfiguration_SlotCardType {
            get {
                return ResourceManager.GetString("DisplayConfiguration_SlotCardType", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string EdgeBlendingEnabled {
            get {
                return ResourceManager.GetString("EdgeBlendingEnabled", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EHQ {
            get {
                return ResourceManager.GetString("EHQ", resourceCulture);
            }
        }
        
        public static string EHQWindowsAvailableToCanvas {
            get {
                return ResourceManager.GetString("EHQWindowsAvailableToCanvas", resourceCulture);
            }
        }
        
        public static string Equipment_NameNotUnique {
            get {
                return ResourceManager.GetString("Equipment_NameNotUnique", resourceCulture);
            }
        }
        
        public static string EquipmentDisplays_DisplayName {
            get {
                return ResourceManager.GetString("EquipmentDisplays_DisplayName", resourceCulture);
            }
        }
        
        public static string EquipmentDisplays_Displays {
            get {
                return ResourceManager.GetString("EquipmentDisplays_Displays", resourceCulture);
            }
        }
        
        public static string EquipmentDisplays_UserFolder {
            get {
                return ResourceManager.GetString("EquipmentDisplays_UserFolder", resourceCulture);
            }
        }
        
        public static string EquipmentSources_DefaultSource {
            get {
                return ResourceManager.GetString("EquipmentSources_DefaultSource", resourceCulture);
            }
        }
        
        public static string EquipmentSources_SourceName {
            get {
                return ResourceManager.GetString("EquipmentSources_SourceName", resourceCulture);
            }
        }
        
        public static string EquipmentSources_Sources {
            get {
                return ResourceManager.GetString("EquipmentSources_Sources", resourceCulture);
            }
        }
        
        public static string EquipmentSources_UserFolder {
            get {
                return ResourceManager.GetString("EquipmentSources_UserFolder", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string Error_FieldCanNotBeBlank {
            get {
                return ResourceManager.GetString("Error_FieldCanNotBeBlank", resourceCulture);
            }
        }
        
        public static string Error_InvalidDeviceNameLength {
            get {
                return ResourceManager.GetString("Error_InvalidDeviceNameLength", resourceCulture);
            }
        }
        
        public static string Error_InvalidDeviceNameValue {
            get {
                return ResourceManager.GetString("Error_InvalidDeviceNameValue", resourceCulture);
            }
        }
        
        public static string Error_InvalidName {
            get {
                return ResourceManager.GetString("Error_InvalidName", resourceCulture);
            }
        }
        
        public static string Error_InvalidValue {
            get {
                return ResourceManager.GetString("Error_InvalidValue", resourceCulture);
            }
        }
        
        public static string Error_MaxConfigurationsCountReached {
            get {
                return ResourceManager.GetString("Error_MaxConfigurationsCountReached", resourceCulture);
            }
        }
        
        public static string Error_MaximumNoSourceReached {
            get {
                return ResourceManager.GetString("Error_MaximumNoSourceReached", resourceCulture);
            }
        }
        
        public static string Error_Playlist_NoneAvailable {
            get {
                return ResourceManager.GetString("Error_Playlist_NoneAvailable", resourceCulture);
            }
        }
        
        public static string Error_TooManyWindowOnCanvas {
            get {
                return ResourceManager.GetString("Error_TooManyWindowOnCanvas", resourceCulture);
            }
        }
        
        public static string Error_ValueAlreadyExist {
            get {
                return ResourceManager.GetString("Error_ValueAlreadyExist", resourceCulture);
            }
        }
        
        public static string ExportToFile {
            get {
                return ResourceManager.GetString("ExportToFile", resourceCulture);
            }
        }
        
        public static string ExtraHighQuality {
            get {
                return ResourceManager.GetString("ExtraHighQuality", resourceCulture);
            }
        }
        
        public static string FeatureTrackingEnabled {
            get {
                return ResourceManager.GetString("FeatureTrackingEnabled", resourceCulture);
            }
        }
        
        public static string Gamma {
            get {
                return ResourceManager.GetString("Gamma", resourceCulture);
            }
        }
        
        public static string Gamma_Blue {
            get {
                return ResourceManager.GetString("Gamma_Blue", resourceCulture);
            }
        }
        
        public static string Gamma_Green {
            get {
                return ResourceManager.GetString("Gamma_Green", resourceCulture);
            }
        }
        
        public static string Gamma_Red {
            get {
                return ResourceManager.GetString("Gamma_Red", resourceCulture);
            }
        }
        
        public static string Gamma_ResetGammaValues {
            get {
                return ResourceManager.GetString("Gamma_ResetGammaValues", resourceCulture);
            }
        }
        
        public static string GettingStarted {
            get {
                return ResourceManager.GetString("GettingStarted", resourceCulture);
            }
        }
        
        public static string GettingStarted_CannotLoadConfiguration {
            get {
                return ResourceManager.GetString("GettingStarted_CannotLoadConfiguration", resourceCulture);
            }
        }
        
        public static string GettingStarted_ConnectOnlyOnIdle {
            get {
                return ResourceManager.GetString("GettingStarted_ConnectOnlyOnIdle", resourceCulture);
            }
        }
        
        public static string GettingStarted_ConnectViaNetwork {
            get {
                return ResourceManager.GetString("GettingStarted_ConnectViaNetwork", resourceCulture);
            }
        }
        
        public static string GettingStarted_ConnectViaSerial {
            get {
                return ResourceManager.GetString("GettingStarted_ConnectViaSerial", resourceCulture);
            }
        }
        
        public static string GettingStarted_CouldNotLoadFile {
            get {
                return ResourceManager.GetString("GettingStarted_CouldNotLoadFile", resourceCulture);
            }
        }
        
        public static string GettingStarted_Expander_DiscoveredCORIOmasterDevices {
            get {
                return ResourceManager.GetString("GettingStarted_Expander_DiscoveredCORIOmasterDevices", resourceCulture);
            }
        }
        
        public static string GettingStarted_Expander_RecentConfigurations {
            get {
                return ResourceManager.GetString("GettingStarted_Expander_RecentConfigurations", resourceCulture);
            }
        }
        
        public static string GettingStarted_Expander_SavedConnections {
            get {
                return ResourceManager.GetString("GettingStarted_Expander_SavedConnections", resourceCulture);
            }
        }
        
        public static string GettingStarted_Expander_Start {
            get {
                return ResourceManager.GetString("GettingStarted_Expander_Start", resourceCulture);
            }
        }
        
        public static string GettingStarted_LoadConfigurationFile {
            get {
                return ResourceManager.GetString("GettingStarted_LoadConfigurationFile", resourceCulture);
            }
        }
        
        public static string GettingStarted_NoDevicesFound {
            get {
                return ResourceManager.GetString("GettingStarted_NoDevicesFound", resourceCulture);
            }
        }
        
        public static string GettingStarted_ScanningDevices {
            get {
                return ResourceManager.GetString("GettingStarted_ScanningDevices", resourceCulture);
            }
        }
        
        public static string GettingStarted_TabButton_LatestNews {
            get {
                return ResourceManager.GetString("GettingStarted_TabButton_LatestNews", resourceCulture);
            }
        }
        
        public static string GettingStarted_TabButton_Learn {
            get {
                return ResourceManager.GetString("GettingStarted_TabButton_Learn", resourceCulture);
            }
        }
        
        public static string GettingStarted_TabButton_New {
            get {
                return ResourceManager.GetString("GettingStarted_TabButton_New", resourceCulture);
            }
        }
        
        public static string GettingStarted_TabButton_Support {
            get {
                return ResourceManager.GetString("GettingStarted_TabButton_Support", resourceCulture);
            }
        }
        
        public static string GettingStarted_TemplateDescription {
            get {
                return ResourceManager.GetString("GettingStarted_TemplateDescription", resourceCulture);
            }
        }
        
        public static string GettingStarted_ThisDeviceIsNotConfigured {
            get {
                return ResourceManager.GetString("GettingStarted_ThisDeviceIsNotConfigured", resourceCulture);
            }
        }
        
        public static string GetWindow_NoMoreWindowsMessage {
            get {
                return ResourceManager.GetString("GetWindow_NoMoreWindowsMessage", resourceCulture);
            }
        }
        
        public static string GetWindow_NoMoreWindowsTitle {
            get {
                return ResourceManager.GetString("GetWindow_NoMoreWindowsTitle", resourceCulture);
            }
        }
        
        public static string GoToDashboard {
            get {
                return ResourceManager.GetString("GoToDashboard", resourceCulture);
            }
        }
        
        public static string GoToWallEditor {
            get {
                return ResourceManager.GetString("GoToWallEditor", resourceCulture);
            }
        }
        
        public static string Green {
            get {
                return ResourceManager.GetString("Green", resourceCulture);
            }
        }
        
        public static string Height {
            get {
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }
        
        public static string Hidden {
            get {
                return ResourceManager.GetString("Hidden", resourceCulture);
            }
        }
        
        public static string HighQuality {
            get {
                return ResourceManager.GetString("HighQuality", resourceCulture);
            }
        }
        
        public static string HQ {
            get {
                return ResourceManager.GetString("HQ", resourceCulture);
            }
        }
        
        public static string HQWindowsAvailableToCanvas {
            get {
                return ResourceManager.GetString("HQWindowsAvailableToCanvas", resourceCulture);
            }
        }
        
        public static string Immediate {
            get {
                return ResourceManager.GetString("Immediate", resourceCulture);
            }
        }
        
        public static string Inch {
            get {
                return ResourceManager.GetString("Inch", resourceCulture);
            }
        }
        
        public static string Inches {
            get {
                return ResourceManager.GetString("Inches", resourceCulture);
            }
        }
        
        public static string IPAddress {
            get {
                return ResourceManager.GetString("IPAddress", resourceCulture);
            }
        }
        
        public static string IPStream_ScanForEncoders {
            get {
                return ResourceManager.GetString("IPStream_ScanForEncoders", resourceCulture);
            }
        }
        
        public static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        public static string LoggingIntoObsaLixMessage {
            get {
                return ResourceManager.GetString("LoggingIntoObsaLixMessage", resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        public static string Message_ApplyNetworkSettingsFailed {
            get {
                return ResourceManager.GetString("Message_ApplyNetworkSettingsFailed", resourceCulture);
            }
        }
        
        public static string Message_ApplyNetworkSettingsSucceeded {
            get {
                return ResourceManager.GetString("Message_ApplyNetworkSettingsSucceeded", resourceCulture);
            }
        }
        
        public static string Message_BackupFailed {
            get {
                return ResourceManager.GetString("Message_BackupFailed", resourceCulture);
            }
        }
        
        public static string Message_BackupSucceeded {
            get {
                return ResourceManager.GetString("Message_BackupSucceeded", resourceCulture);
            }
        }
        
        public static string Message_RestoreFailed {
            get {
                return ResourceManager.GetString("Message_RestoreFailed", resourceCulture);
            }
        }
        
        public static string Message_RestoreSucceeded {
            get {
                return ResourceManager.GetString("Message_RestoreSucceeded", resourceCulture);
            }
        }
        
        public static string Message_SaveFailed {
            get {
                return ResourceManager.GetString("Message_SaveFailed", resourceCulture);
            }
        }
        
        public static string Message_SaveSucceeded {
            get {
                return ResourceManager.GetString("Message_SaveSucceeded", resourceCulture);
            }
        }
        
        public static string Message_UndoFailed {
            get {
                return ResourceManager.GetString("Message_UndoFailed", resourceCulture);
            }
        }
        
        public static string Message_UndoSucceeded {
            get {
                return ResourceManager.GetString("Message_UndoSucceeded", resourceCulture);
            }
        }
        
        public static string Millimeter {
            get {
                return ResourceManager.GetString("Millimeter", resourceCulture);
            }
        }
        
        public static string Module_Health_Alert_Message {
            get {
                return ResourceManager.GetString("Module_Health_Alert_Message", resourceCulture);
            }
        }
        
        public static string Module_Health_Reason_OverTemperature {
            get {
                return ResourceManager.GetString("Module_Health_Reason_OverTemperature", resourceCulture);
            }
        }
        
        public static string Module_Health_Result_OverTemperature {
            get {
                return ResourceManager.GetString("Module_Health_Result_OverTemperature", resourceCulture);
            }
        }
        
        public static string Module_Health_ToolTip_OverTemperature {
            get {
                return ResourceManager.GetString("Module_Health_ToolTip_OverTemperature", resourceCulture);
            }
        }
        
        public static string Module_Status_BootFailed {
            get {
                return ResourceManager.GetString("Module_Status_BootFailed", resourceCulture);
            }
        }
        
        public static string Module_Status_Booting {
            get {
                return ResourceManager.GetString("Module_Status_Booting", resourceCulture);
            }
        }
        
        public static string Module_Status_CardFailed {
            get {
                return ResourceManager.GetString("Module_Status_CardFailed", resourceCulture);
            }
        }
        
        public static string Module_Status_Failed_RestartMessage {
            get {
                return ResourceManager.GetString("Module_Status_Failed_RestartMessage", resourceCulture);
            }
        }
        
        public static string Module_Status_FailedModConfigLink {
            get {
                return ResourceManager.GetString("Module_Status_FailedModConfigLink", resourceCulture);
            }
        }
        
        public static string Module_Status_UpdateFailed {
            get {
                return ResourceManager.GetString("Module_Status_UpdateFailed", resourceCulture);
            }
        }
        
        public static string Module_Status_Updating {
            get {
                return ResourceManager.GetString("Module_Status_Updating", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NewConnection_DefaultName {
            get {
                return ResourceManager.GetString("NewConnection_DefaultName", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoPresetsDefined {
            get {
                return ResourceManager.GetString("NoPresetsDefined", resourceCulture);
            }
        }
        
        public static string NoSourceInputsDefined {
            get {
                return ResourceManager.GetString("NoSourceInputsDefined", resourceCulture);
            }
        }
        
        public static string NoSourceOutputsDefined {
            get {
                return ResourceManager.GetString("NoSourceOutputsDefined", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string Playlist_ActiveQueue_LowLatencyNotSupported {
            get {
                return ResourceManager.GetString("Playlist_ActiveQueue_LowLatencyNotSupported", resourceCulture);
            }
        }
        
        public static string Playlist_ActiveQueue_MulticastNotSupported {
            get {
                return ResourceManager.GetString("Playlist_ActiveQueue_MulticastNotSupported", resourceCulture);
            }
        }
        
        public static string Playlist_ActiveQueue_PlayOnStartup {
            get {
                return ResourceManager.GetString("Playlist_ActiveQueue_PlayOnStartup", resourceCulture);
            }
        }
        
        public static string Playlist_ActiveQueue_RemoveSelected {
            get {
                return ResourceManager.GetString("Playlist_ActiveQueue_RemoveSelected", resourceCulture);
            }
        }
        
        public static string Playlist_ActiveQueue_RetryNotSupported {
            get {
                return ResourceManager.GetString("Playlist_ActiveQueue_RetryNotSupported", resourceCulture);
            }
        }
        
        public static string Playlist_AddPlaylistMessage {
            get {
                return ResourceManager.GetString("Playlist_AddPlaylistMessage", resourceCulture);
            }
        }
        
        public static string Playlist_ClearQueue_Warning {
            get {
                return ResourceManager.GetString("Playlist_ClearQueue_Warning", resourceCulture);
            }
        }
        
        public static string Playlist_ClearQueue_Warning_Header {
            get {
                return ResourceManager.GetString("Playlist_ClearQueue_Warning_Header", resourceCulture);
            }
        }
        
        public static string Playlist_CreateNew {
            get {
                return ResourceManager.GetString("Playlist_CreateNew", resourceCulture);
            }
        }
        
        public static string Playlist_CreateNew_Name {
            get {
                return ResourceManager.GetString("Playlist_CreateNew_Name", resourceCulture);
            }
        }
        
        public static string Playlist_CreateNew_Resolution {
            get {
                return ResourceManager.GetString("Playlist_CreateNew_Resolution", resourceCulture);
            }
        }
        
        public static string Playlist_LoadAndPlay {
            get {
                return ResourceManager.GetString("Playlist_LoadAndPlay", resourceCulture);
            }
        }
        
        public static string Playlist_LoadAndPlayPlaylist_Warning {
            get {
                return ResourceManager.GetString("Playlist_LoadAndPlayPlaylist_Warning", resourceCulture);
            }
        }
        
        public static string Playlist_LoadAndPlayPlaylist_Warning_Header {
            get {
                return ResourceManager.GetString("Playlist_LoadAndPlayPlaylist_Warning_Header", resourceCulture);
            }
        }
        
        public static string Playlist_LoadInQueue {
            get {
                return ResourceManager.GetString("Playlist_LoadInQueue", resourceCulture);
            }
        }
        
        public static string Playlist_LoadPlaylist_Warning {
            get {
                return ResourceManager.GetString("Playlist_LoadPlaylist_Warning", resourceCulture);
            }
        }
        
        public static string Playlist_LoadPlaylist_Warning_Header {
            get {
                return ResourceManager.GetString("Playlist_LoadPlaylist_Warning_Header", resourceCulture);
            }
        }
        
        public static string Playlist_LoadPlaylistChannel2_Warning {
            get {
                return ResourceManager.GetString("Playlist_LoadPlaylistChannel2_Warning", resourceCulture);
            }
        }
        
        public static string Playlist_LoadPlaylistChannel2_Warning_Header {
            get {
                return ResourceManager.GetString("Playlist_LoadPlaylistChannel2_Warning_Header", resourceCulture);
            }
        }
        
        public static string Playlist_NoFreePlaylists {
            get {
                return ResourceManager.GetString("Playlist_NoFreePlaylists", resourceCulture);
            }
        }
        
        public static string Playlist_Play {
            get {
                return ResourceManager.GetString("Playlist_Play", resourceCulture);
            }
        }
        
        public static string Playlist_Playlist {
            get {
                return ResourceManager.GetString("Playlist_Playlist", resourceCulture);
            }
        }
        
        public static string Playlist_Playlists {
            get {
                return ResourceManager.GetString("Playlist_Playlists", resourceCulture);
            }
        }
        
        public static string Playlist_Remove {
            get {
                return ResourceManager.GetString("Playlist_Remove", resourceCulture);
            }
        }
        
        public static string Playlist_Remove_All_Warning {
            get {
                return ResourceManager.GetString("Playlist_Remove_All_Warning", resourceCulture);
            }
        }
        
        public static string Playlist_Remove_All_Warning_Header {
            get {
                return ResourceManager.GetString("Playlist_Remove_All_Warning_Header", resourceCulture);
            }
        }
        
        public static string Playlist_Remove_Warning {
            get {
                return ResourceManager.GetString("Playlist_Remove_Warning", resourceCulture);
            }
        }
        
        public static string Playlist_Remove_Warning_Header {
            get {
                return ResourceManager.GetString("Playlist_Remove_Warning_Header", resourceCulture);
            }
        }
        
        public static string Playlist_RemoveItem_Warning {
            get {
                return ResourceManager.GetString("Playlist_RemoveItem_Warning", resourceCulture);
            }
        }
        
        public static string Playlist_RemoveItem_Warning_Header {
            get {
                return ResourceManager.GetString("Playlist_RemoveItem_Warning_Header", resourceCulture);
            }
        }
        
        public static string Playlist_Save {
            get {
                return ResourceManager.GetString("Playlist_Save", resourceCulture);
            }
        }
        
        public static string Playlist_SaveQueueAs_New {
            get {
                return ResourceManager.GetString("Playlist_SaveQueueAs_New", resourceCulture);
            }
        }
        
        public static string Playlist_SaveQueueAs_ReplaceExisting {
            get {
                return ResourceManager.GetString("Playlist_SaveQueueAs_ReplaceExisting", resourceCulture);
            }
        }
        
        public static string Playlist_TransportControl_Pause {
            get {
                return ResourceManager.GetString("Playlist_TransportControl_Pause", resourceCulture);
            }
        }
        
        public static string Playlist_TransportControl_Play {
            get {
                return ResourceManager.GetString("Playlist_TransportControl_Play", resourceCulture);
            }
        }
        
        public static string Playlist_TransportControl_Repeat {
            get {
                return ResourceManager.GetString("Playlist_TransportControl_Repeat", resourceCulture);
            }
        }
        
        public static string Playlist_TransportControl_SkipBackwards {
            get {
                return ResourceManager.GetString("Playlist_TransportControl_SkipBackwards", resourceCulture);
            }
        }
        
        public static string Playlist_TransportControl_SkipForwards {
            get {
                return ResourceManager.GetString("Playlist_TransportControl_SkipForwards", resourceCulture);
            }
        }
        
        public static string Playlist_TransportControl_Stop {
            get {
                return ResourceManager.GetString("Playlist_TransportControl_Stop", resourceCulture);
            }
        }
        
        public static string PlaylistItems_ClearAll {
            get {
                return ResourceManager.GetString("PlaylistItems_ClearAll", resourceCulture);
            }
        }
        
        public static string PlaylistItems_DropHereMessage {
            get {
                return ResourceManager.GetString("PlaylistItems_DropHereMessage", resourceCulture);
            }
        }
        
        public static string PlaylistItems_LoadingItemsMessage {
            get {
                return ResourceManager.GetString("PlaylistItems_LoadingItemsMessage", resourceCulture);
            }
        }
        
        public static string PositionError_Output {
            get {
                return ResourceManager.GetString("PositionError_Output", resourceCulture);
            }
        }
        
        public static string PositionError_Window {
            get {
                return ResourceManager.GetString("PositionError_Window", resourceCulture);
            }
        }
        
        public static string PresetManagement_AddPreset {
            get {
                return ResourceManager.GetString("PresetManagement_AddPreset", resourceCulture);
            }
        }
        
        public static string PresetManagement_DurationLabel {
            get {
                return ResourceManager.GetString("PresetManagement_DurationLabel", resourceCulture);
            }
        }
        
        public static string PresetManagement_Load {
            get {
                return ResourceManager.GetString("PresetManagement_Load", resourceCulture);
            }
        }
        
        public static string PresetManagement_MaxDurationLabel {
            get {
                return ResourceManager.GetString("PresetManagement_MaxDurationLabel", resourceCulture);
            }
        }
        
        public static string PresetManagement_NewPresetName {
            get {
                return ResourceManager.GetString("PresetManagement_NewPresetName", resourceCulture);
            }
        }
        
        public static string PresetManagement_Question_LoadingPreset {
            get {
                return ResourceManager.GetString("PresetManagement_Question_LoadingPreset", resourceCulture);
            }
        }
        
        public static string PresetManagement_Question_LoadingPreset_Title {
            get {
                return ResourceManager.GetString("PresetManagement_Question_LoadingPreset_Title", resourceCulture);
            }
        }
        
        public static string PresetManagement_Question_SavePreset {
            get {
                return ResourceManager.GetString("PresetManagement_Question_SavePreset", resourceCulture);
            }
        }
        
        public static string PresetManagement_Question_SavePreset_Title {
            get {
                return ResourceManager.GetString("PresetManagement_Question_SavePreset_Title", resourceCulture);
            }
        }
        
        public static string PresetManagement_SavedPresetsLabel {
            get {
                return ResourceManager.GetString("PresetManagement_SavedPresetsLabel", resourceCulture);
            }
        }
        
        public static string PresetManagement_SavePreset {
            get {
                return ResourceManager.GetString("PresetManagement_SavePreset", resourceCulture);
            }
        }
        
        public static string PresetManagement_Title {
            get {
                return ResourceManager.GetString("PresetManagement_Title", resourceCulture);
            }
        }
        
        public static string PresetManagement_UsedPresets {
            get {
                return ResourceManager.GetString("PresetManagement_UsedPresets", resourceCulture);
            }
        }
        
        public static string Presets {
            get {
                return ResourceManager.GetString("Presets", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string PreviewMode {
            get {
                return ResourceManager.GetString("PreviewMode", resourceCulture);
            }
        }
        
        public static string PreviewVideoType_Broadcast {
            get {
                return ResourceManager.GetString("PreviewVideoType_Broadcast", resourceCulture);
            }
        }
        
        public static string PreviewVideoType_HoW {
            get {
                return ResourceManager.GetString("PreviewVideoType_HoW", resourceCulture);
            }
        }
        
        public static string PreviewVideoType_LiveEvent {
            get {
                return ResourceManager.GetString("PreviewVideoType_LiveEvent", resourceCulture);
            }
        }
        
        public static string PreviewVideoType_Medical {
            get {
                return ResourceManager.GetString("PreviewVideoType_Medical", resourceCulture);
            }
        }
        
        public static string PreviewVideoType_Sports {
            get {
                return ResourceManager.GetString("PreviewVideoType_Sports", resourceCulture);
            }
        }
        
        public static string PreviewWindowsAvailableToCanvas {
            get {
                return ResourceManager.GetString("PreviewWindowsAvailableToCanvas", resourceCulture);
            }
        }
        
        public static string Previous {
            get {
                return ResourceManager.GetString("Previous", resourceCulture);
            }
        }
        
        public static string ProjectorAlignment {
            get {
                return ResourceManager.GetString("ProjectorAlignment", resourceCulture);
            }
        }
        
        public static string ProjectorAlignmentControl_GridAlignmentHelp {
            get {
                return ResourceManager.GetString("ProjectorAlignmentControl_GridAlignmentHelp", resourceCulture);
            }
        }
        
        public static string ProjectorAlignmentControl_Help {
            get {
                return ResourceManager.GetString("ProjectorAlignmentControl_Help", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string Question_ConfirmFactoryResetMessage {
            get {
                return ResourceManager.GetString("Question_ConfirmFactoryResetMessage", resourceCulture);
            }
        }
        
        public static string Question_ConfirmFactoryResetTitle {
            get {
                return ResourceManager.GetString("Question_ConfirmFactoryResetTitle", resourceCulture);
            }
        }
        
        public static string Question_ConfirmSaveNetworkSettings {
            get {
                return ResourceManager.GetString("Question_ConfirmSaveNetworkSettings", resourceCulture);
            }
        }
        
        public static string Question_ConfirmSaveNetworkTitle {
            get {
                return ResourceManager.GetString("Question_ConfirmSaveNetworkTitle", resourceCulture);
            }
        }
        
        public static string Question_ConfirmUpdateFirmwareMessage {
            get {
                return ResourceManager.GetString("Question_ConfirmUpdateFirmwareMessage", resourceCulture);
            }
        }
        
        public static string Question_ConfirmUpdateFirmwareTitle {
            get {
                return ResourceManager.GetString("Question_ConfirmUpdateFirmwareTitle", resourceCulture);
            }
        }
        
        public static string Question_ConfirmUpdateOldFirmwareMessage {
            get {
                return ResourceManager.GetString("Question_ConfirmUpdateOldFirmwareMessage", resourceCulture);
            }
        }
        
        public static string Question_ConfirmUpdateSameFirmwareMessage {
            get {
                return ResourceManager.GetString("Question_ConfirmUpdateSameFirmwareMessage", resourceCulture);
            }
        }
        
        public static string Red {
            get {
                return ResourceManager.GetString("Red", resourceCulture);
            }
        }
        
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string ResetEdgeBlending {
            get {
                return ResourceManager.GetString("ResetEdgeBlending", resourceCulture);
            }
        }
        
        public static string Resolution {
            get {
                return ResourceManager.GetString("Resolution", resourceCulture);
            }
        }
        
        public static string ResolutionChangeGenlockWarning {
            get {
                return ResourceManager.GetString("ResolutionChangeGenlockWarning", resourceCulture);
            }
        }
        
        public static string RetrievingDataMessage {
            get {
                return ResourceManager.GetString("RetrievingDataMessage", resourceCulture);
            }
        }
        
        public static string Revert {
            get {
                return ResourceManager.GetString("Revert", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_ConfigurationName {
            get {
                return ResourceManager.GetString("SaveConfiguration_ConfigurationName", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_Save {
            get {
                return ResourceManager.GetString("SaveConfiguration_Save", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_SaveAsFile {
            get {
                return ResourceManager.GetString("SaveConfiguration_SaveAsFile", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_SaveAsTemplate {
            get {
                return ResourceManager.GetString("SaveConfiguration_SaveAsTemplate", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_SaveToConnectedDevice {
            get {
                return ResourceManager.GetString("SaveConfiguration_SaveToConnectedDevice", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_SaveToConnectedDeviceNAM {
            get {
                return ResourceManager.GetString("SaveConfiguration_SaveToConnectedDeviceNAM", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_TemplateDescription {
            get {
                return ResourceManager.GetString("SaveConfiguration_TemplateDescription", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_TemplateTitle {
            get {
                return ResourceManager.GetString("SaveConfiguration_TemplateTitle", resourceCulture);
            }
        }
        
        public static string SaveConfiguration_Title {
            get {
                return ResourceManager.GetString("SaveConfiguration_Title", resourceCulture);
            }
        }
        
        public static string SavePreset {
            get {
                return ResourceManager.GetString("SavePreset", resourceCulture);
            }
        }
        
        public static string SaveToFile {
            get {
                return ResourceManager.GetString("SaveToFile", resourceCulture);
            }
        }
        
        public static string SCurve {
            get {
                return ResourceManager.GetString("SCurve", resourceCulture);
            }
        }
        
        public static string SelectOutput {
            get {
                return ResourceManager.GetString("SelectOutput", resourceCulture);
            }
        }
        
        public static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string Settings_BackupAndRestore_Backup {
            get {
                return ResourceManager.GetString("Settings_BackupAndRestore_Backup", resourceCulture);
            }
        }
        
        public static string Settings_BackupAndRestore_BackupWarning {
            get {
                return ResourceManager.GetString("Settings_BackupAndRestore_BackupWarning", resourceCulture);
            }
        }
        
        public static string Settings_BackupAndRestore_Restore {
            get {
                return ResourceManager.GetString("Settings_BackupAndRestore_Restore", resourceCulture);
            }
        }
        
        public static string Settings_BackupAndRestore_RestoreWarning {
            get {
                return ResourceManager.GetString("Settings_BackupAndRestore_RestoreWarning", resourceCulture);
            }
        }
        
        public static string Settings_BackupToSDCard {
            get {
                return ResourceManager.GetString("Settings_BackupToSDCard", resourceCulture);
            }
        }
        
        public static string Settings_BackupToSDCardMessage {
            get {
                return ResourceManager.GetString("Settings_BackupToSDCardMessage", resourceCulture);
            }
        }
        
        public static string Settings_BackupToSDCardTitle {
            get {
                return ResourceManager.GetString("Settings_BackupToSDCardTitle", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_ChoosePkcs12File {
            get {
                return ResourceManager.GetString("Settings_Certificates_ChoosePkcs12File", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_CurrentCertificate {
            get {
                return ResourceManager.GetString("Settings_Certificates_CurrentCertificate", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_Error_Pkcs12Error {
            get {
                return ResourceManager.GetString("Settings_Certificates_Error_Pkcs12Error", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_Error_Pkcs12Open {
            get {
                return ResourceManager.GetString("Settings_Certificates_Error_Pkcs12Open", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_ExpiryDate {
            get {
                return ResourceManager.GetString("Settings_Certificates_ExpiryDate", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_Name {
            get {
                return ResourceManager.GetString("Settings_Certificates_Name", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_OpenPkcs12File {
            get {
                return ResourceManager.GetString("Settings_Certificates_OpenPkcs12File", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_Optional {
            get {
                return ResourceManager.GetString("Settings_Certificates_Optional", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_Pkcs12Password {
            get {
                return ResourceManager.GetString("Settings_Certificates_Pkcs12Password", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_PrivateKeyPassword {
            get {
                return ResourceManager.GetString("Settings_Certificates_PrivateKeyPassword", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_RemoveUserCertificate {
            get {
                return ResourceManager.GetString("Settings_Certificates_RemoveUserCertificate", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_RemoveUserCertificate_Message {
            get {
                return ResourceManager.GetString("Settings_Certificates_RemoveUserCertificate_Message", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_RemoveUserCertificate_Title {
            get {
                return ResourceManager.GetString("Settings_Certificates_RemoveUserCertificate_Title", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_RemoveUserCertificate_WarningMessage {
            get {
                return ResourceManager.GetString("Settings_Certificates_RemoveUserCertificate_WarningMessage", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_StartDate {
            get {
                return ResourceManager.GetString("Settings_Certificates_StartDate", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_StartUserCertificateUpload {
            get {
                return ResourceManager.GetString("Settings_Certificates_StartUserCertificateUpload", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_UploadUserCertificate {
            get {
                return ResourceManager.GetString("Settings_Certificates_UploadUserCertificate", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_User_CommonName {
            get {
                return ResourceManager.GetString("Settings_Certificates_User_CommonName", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_User_ExpiryDate {
            get {
                return ResourceManager.GetString("Settings_Certificates_User_ExpiryDate", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_User_HasCaCert {
            get {
                return ResourceManager.GetString("Settings_Certificates_User_HasCaCert", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_User_InstallConfirm {
            get {
                return ResourceManager.GetString("Settings_Certificates_User_InstallConfirm", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_User_InstallingFailedMessage {
            get {
                return ResourceManager.GetString("Settings_Certificates_User_InstallingFailedMessage", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_User_InstallingMessage {
            get {
                return ResourceManager.GetString("Settings_Certificates_User_InstallingMessage", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_User_InstallWarning {
            get {
                return ResourceManager.GetString("Settings_Certificates_User_InstallWarning", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_User_StartDate {
            get {
                return ResourceManager.GetString("Settings_Certificates_User_StartDate", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_UserCertificate {
            get {
                return ResourceManager.GetString("Settings_Certificates_UserCertificate", resourceCulture);
            }
        }
        
        public static string Settings_Certificates_UserCertificateEnabled {
            get {
                return ResourceManager.GetString("Settings_Certificates_UserCertificateEnabled", resourceCulture);
            }
        }
        
        public static string Settings_Connections_SectionDisplays {
            get {
                return ResourceManager.GetString("Settings_Connections_SectionDisplays", resourceCulture);
            }
        }
        
        public static string Settings_Connections_SectionSources {
            get {
                return ResourceManager.GetString("Settings_Connections_SectionSources", resourceCulture);
            }
        }
        
        public static string Settings_Connections_Slot {
            get {
                return ResourceManager.GetString("Settings_Connections_Slot", resourceCulture);
            }
        }
        
        public static string Settings_Constraints_MaximumInputs {
            get {
                return ResourceManager.GetString("Settings_Constraints_MaximumInputs", resourceCulture);
            }
        }
        
        public static string Settings_Constraints_MaximumOutputs {
            get {
                return ResourceManager.GetString("Settings_Constraints_MaximumOutputs", resourceCulture);
            }
        }
        
        public static string Settings_Constraints_MaximumPresets {
            get {
                return ResourceManager.GetString("Settings_Constraints_MaximumPresets", resourceCulture);
            }
        }
        
        public static string Settings_Constraints_MaximumVideoWalls {
            get {
                return ResourceManager.GetString("Settings_Constraints_MaximumVideoWalls", resourceCulture);
            }
        }
        
        public static string Settings_Constraints_MaximumWindows {
            get {
                return ResourceManager.GetString("Settings_Constraints_MaximumWindows", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_ApplyFailed_Message {
            get {
                return ResourceManager.GetString("Settings_Encoder100_ApplyFailed_Message", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_ApplyFailed_Title {
            get {
                return ResourceManager.GetString("Settings_Encoder100_ApplyFailed_Title", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Applying {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Applying", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_ApplyMessage {
            get {
                return ResourceManager.GetString("Settings_Encoder100_ApplyMessage", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_ApplySettings {
            get {
                return ResourceManager.GetString("Settings_Encoder100_ApplySettings", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Audio {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Audio", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_AudioBitrate {
            get {
                return ResourceManager.GetString("Settings_Encoder100_AudioBitrate", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_AvgBitrate {
            get {
                return ResourceManager.GetString("Settings_Encoder100_AvgBitrate", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_AvgFramerate {
            get {
                return ResourceManager.GetString("Settings_Encoder100_AvgFramerate", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Bitrate {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Bitrate", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_BitrateEncoding {
            get {
                return ResourceManager.GetString("Settings_Encoder100_BitrateEncoding", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Capture {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Capture", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Close_Message {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Close_Message", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Close_Title {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Close_Title", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Encode {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Encode", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Encoding {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Encoding", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Framerate {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Framerate", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Multicast {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Multicast", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_MulticastGroupAddress {
            get {
                return ResourceManager.GetString("Settings_Encoder100_MulticastGroupAddress", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_MulticastTimeToLive {
            get {
                return ResourceManager.GetString("Settings_Encoder100_MulticastTimeToLive", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Name {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Name", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Network {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Network", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_NoInput {
            get {
                return ResourceManager.GetString("Settings_Encoder100_NoInput", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile_Balanced {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile_Balanced", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile_Balanced_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile_Balanced_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile_Custom {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile_Custom", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile_Custom_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile_Custom_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile_HighQuality {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile_HighQuality", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile_HighQuality_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile_HighQuality_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile_LowBandwidth {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile_LowBandwidth", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Profile_LowBandwidth_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Profile_LowBandwidth_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Reboot {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Reboot", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_RebootEncoder {
            get {
                return ResourceManager.GetString("Settings_Encoder100_RebootEncoder", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_RebootFailed_Message {
            get {
                return ResourceManager.GetString("Settings_Encoder100_RebootFailed_Message", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_RebootFailed_Title {
            get {
                return ResourceManager.GetString("Settings_Encoder100_RebootFailed_Title", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Rebooting {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Rebooting", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_RebootMessage {
            get {
                return ResourceManager.GetString("Settings_Encoder100_RebootMessage", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_SampleRate {
            get {
                return ResourceManager.GetString("Settings_Encoder100_SampleRate", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_SerialNumber {
            get {
                return ResourceManager.GetString("Settings_Encoder100_SerialNumber", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_SpecificVideoSize {
            get {
                return ResourceManager.GetString("Settings_Encoder100_SpecificVideoSize", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_StartEncoding {
            get {
                return ResourceManager.GetString("Settings_Encoder100_StartEncoding", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Statistics {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Statistics", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Status {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Status", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_StopEncoding {
            get {
                return ResourceManager.GetString("Settings_Encoder100_StopEncoding", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Strategy {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Strategy", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Stream {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Stream", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_StreamAddress {
            get {
                return ResourceManager.GetString("Settings_Encoder100_StreamAddress", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Streaming {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Streaming", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_StreamPort {
            get {
                return ResourceManager.GetString("Settings_Encoder100_StreamPort", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_System {
            get {
                return ResourceManager.GetString("Settings_Encoder100_System", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_TargetBitrate {
            get {
                return ResourceManager.GetString("Settings_Encoder100_TargetBitrate", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_UseInputFrame {
            get {
                return ResourceManager.GetString("Settings_Encoder100_UseInputFrame", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Version {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Version", resourceCulture);
            }
        }
        
        public static string Settings_Encoder100_Video {
            get {
                return ResourceManager.GetString("Settings_Encoder100_Video", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_Browse {
            get {
                return ResourceManager.GetString("Settings_Firmware_Browse", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_CurrentFirmware {
            get {
                return ResourceManager.GetString("Settings_Firmware_CurrentFirmware", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_Date {
            get {
                return ResourceManager.GetString("Settings_Firmware_Date", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_Name {
            get {
                return ResourceManager.GetString("Settings_Firmware_Name", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_NewFirmwareFile {
            get {
                return ResourceManager.GetString("Settings_Firmware_NewFirmwareFile", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_ResetSettings {
            get {
                return ResourceManager.GetString("Settings_Firmware_ResetSettings", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_ResetToFactoryDefaults {
            get {
                return ResourceManager.GetString("Settings_Firmware_ResetToFactoryDefaults", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_ResetWarning {
            get {
                return ResourceManager.GetString("Settings_Firmware_ResetWarning", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_UpdateFirmware {
            get {
                return ResourceManager.GetString("Settings_Firmware_UpdateFirmware", resourceCulture);
            }
        }
        
        public static string Settings_Firmware_Version {
            get {
                return ResourceManager.GetString("Settings_Firmware_Version", resourceCulture);
            }
        }
        
        public static string Settings_General_4_EHQ {
            get {
                return ResourceManager.GetString("Settings_General_4_EHQ", resourceCulture);
            }
        }
        
        public static string Settings_General_6_EHQ {
            get {
                return ResourceManager.GetString("Settings_General_6_EHQ", resourceCulture);
            }
        }
        
        public static string Settings_General_8_EHQ {
            get {
                return ResourceManager.GetString("Settings_General_8_EHQ", resourceCulture);
            }
        }
        
        public static string Settings_General_AskSaveWindowConfiguration {
            get {
                return ResourceManager.GetString("Settings_General_AskSaveWindowConfiguration", resourceCulture);
            }
        }
        
        public static string Settings_General_ChangeButton {
            get {
                return ResourceManager.GetString("Settings_General_ChangeButton", resourceCulture);
            }
        }
        
        public static string Settings_General_ClearRecentFiles {
            get {
                return ResourceManager.GetString("Settings_General_ClearRecentFiles", resourceCulture);
            }
        }
        
        public static string Settings_General_DefaultUnit {
            get {
                return ResourceManager.GetString("Settings_General_DefaultUnit", resourceCulture);
            }
        }
        
        public static string Settings_General_DeviceName {
            get {
                return ResourceManager.GetString("Settings_General_DeviceName", resourceCulture);
            }
        }
        
        public static string Settings_General_MaximumLogMessages {
            get {
                return ResourceManager.GetString("Settings_General_MaximumLogMessages", resourceCulture);
            }
        }
        
        public static string Settings_General_PresetEasing {
            get {
                return ResourceManager.GetString("Settings_General_PresetEasing", resourceCulture);
            }
        }
        
        public static string Settings_General_SaveWindowConfiguration {
            get {
                return ResourceManager.GetString("Settings_General_SaveWindowConfiguration", resourceCulture);
            }
        }
        
        public static string Settings_General_ShouldTrackUsage {
            get {
                return ResourceManager.GetString("Settings_General_ShouldTrackUsage", resourceCulture);
            }
        }
        
        public static string Settings_General_Use_Black_Background_For_Preview_Mode {
            get {
                return ResourceManager.GetString("Settings_General_Use_Black_Background_For_Preview_Mode", resourceCulture);
            }
        }
        
        public static string Settings_General_WindowConfig_Warning {
            get {
                return ResourceManager.GetString("Settings_General_WindowConfig_Warning", resourceCulture);
            }
        }
        
        public static string Settings_General_WindowConfiguration {
            get {
                return ResourceManager.GetString("Settings_General_WindowConfiguration", resourceCulture);
            }
        }
        
        public static string Settings_IPStreams_AddIPStream {
            get {
                return ResourceManager.GetString("Settings_IPStreams_AddIPStream", resourceCulture);
            }
        }
        
        public static string Settings_IPStreams_FindEncoder {
            get {
                return ResourceManager.GetString("Settings_IPStreams_FindEncoder", resourceCulture);
            }
        }
        
        public static string Settings_IPStreams_RemoveAll {
            get {
                return ResourceManager.GetString("Settings_IPStreams_RemoveAll", resourceCulture);
            }
        }
        
        public static string Settings_IPStreams_RemoveAll_Message {
            get {
                return ResourceManager.GetString("Settings_IPStreams_RemoveAll_Message", resourceCulture);
            }
        }
        
        public static string Settings_IPStreams_RemoveAll_Title {
            get {
                return ResourceManager.GetString("Settings_IPStreams_RemoveAll_Title", resourceCulture);
            }
        }
        
        public static string Settings_Networking_Configuration {
            get {
                return ResourceManager.GetString("Settings_Networking_Configuration", resourceCulture);
            }
        }
        
        public static string Settings_Networking_CoreTemperature {
            get {
                return ResourceManager.GetString("Settings_Networking_CoreTemperature", resourceCulture);
            }
        }
        
        public static string Settings_Networking_DefaultGateway {
            get {
                return ResourceManager.GetString("Settings_Networking_DefaultGateway", resourceCulture);
            }
        }
        
        public static string Settings_Networking_DNS1 {
            get {
                return ResourceManager.GetString("Settings_Networking_DNS1", resourceCulture);
            }
        }
        
        public static string Settings_Networking_DNS2 {
            get {
                return ResourceManager.GetString("Settings_Networking_DNS2", resourceCulture);
            }
        }
        
        public static string Settings_Networking_IPAddress {
            get {
                return ResourceManager.GetString("Settings_Networking_IPAddress", resourceCulture);
            }
        }
        
        public static string Settings_Networking_LinkSpeed {
            get {
                return ResourceManager.GetString("Settings_Networking_LinkSpeed", resourceCulture);
            }
        }
        
        public static string Settings_Networking_MACAddress {
            get {
                return ResourceManager.GetString("Settings_Networking_MACAddress", resourceCulture);
            }
        }
        
        public static string Settings_Networking_NoRtcMessage {
            get {
                return ResourceManager.GetString("Settings_Networking_NoRtcMessage", resourceCulture);
            }
        }
        
        public static string Settings_Networking_SaveNetworkConfiguration {
            get {
                return ResourceManager.GetString("Settings_Networking_SaveNetworkConfiguration", resourceCulture);
            }
        }
        
        public static string Settings_Networking_SecureConnection {
            get {
                return ResourceManager.GetString("Settings_Networking_SecureConnection", resourceCulture);
            }
        }
        
        public static string Settings_Networking_SubnetMask {
            get {
                return ResourceManager.GetString("Settings_Networking_SubnetMask", resourceCulture);
            }
        }
        
        public static string Settings_Playlists_AvailablePlaylists {
            get {
                return ResourceManager.GetString("Settings_Playlists_AvailablePlaylists", resourceCulture);
            }
        }
        
        public static string Settings_Playlists_Name {
            get {
                return ResourceManager.GetString("Settings_Playlists_Name", resourceCulture);
            }
        }
        
        public static string Settings_Playlists_Number {
            get {
                return ResourceManager.GetString("Settings_Playlists_Number", resourceCulture);
            }
        }
        
        public static string Settings_Playlists_RemoveAllPlaylists {
            get {
                return ResourceManager.GetString("Settings_Playlists_RemoveAllPlaylists", resourceCulture);
            }
        }
        
        public static string Settings_Playlists_Resolution {
            get {
                return ResourceManager.GetString("Settings_Playlists_Resolution", resourceCulture);
            }
        }
        
        public static string Settings_Playlists_Slot {
            get {
                return ResourceManager.GetString("Settings_Playlists_Slot", resourceCulture);
            }
        }
        
        public static string Settings_Playlists_TotalPlaylists {
            get {
                return ResourceManager.GetString("Settings_Playlists_TotalPlaylists", resourceCulture);
            }
        }
        
        public static string Settings_Playlists_UsedPlaylists {
            get {
                return ResourceManager.GetString("Settings_Playlists_UsedPlaylists", resourceCulture);
            }
        }
        
        public static string Settings_RestoreFromSDCard {
            get {
                return ResourceManager.GetString("Settings_RestoreFromSDCard", resourceCulture);
            }
        }
        
        public static string Settings_RestoreFromSDCardMessage {
            get {
                return ResourceManager.GetString("Settings_RestoreFromSDCardMessage", resourceCulture);
            }
        }
        
        public static string Settings_RestoreFromSDCardTitle {
            get {
                return ResourceManager.GetString("Settings_RestoreFromSDCardTitle", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_AudioEnabled {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_AudioEnabled", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_CardType {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_CardType", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_Genlock {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_Genlock", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_GenlockSource {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_GenlockSource", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_HDCP {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_HDCP", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_HDCPActive {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_HDCPActive", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_HDMI {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_HDMI", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_InputSlots {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_InputSlots", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_MeasuredResolution {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_MeasuredResolution", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_Name {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_Name", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_OutputSlots {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_OutputSlots", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_Slot {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_Slot", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_Status {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_Status", resourceCulture);
            }
        }
        
        public static string Settings_SlotStatus_Type {
            get {
                return ResourceManager.GetString("Settings_SlotStatus_Type", resourceCulture);
            }
        }
        
        public static string Settings_System_APIVersion {
            get {
                return ResourceManager.GetString("Settings_System_APIVersion", resourceCulture);
            }
        }
        
        public static string Settings_System_ApplicationKey {
            get {
                return ResourceManager.GetString("Settings_System_ApplicationKey", resourceCulture);
            }
        }
        
        public static string Settings_System_ApplicationVersion {
            get {
                return ResourceManager.GetString("Settings_System_ApplicationVersion", resourceCulture);
            }
        }
        
        public static string Settings_System_FirmwareDate {
            get {
                return ResourceManager.GetString("Settings_System_FirmwareDate", resourceCulture);
            }
        }
        
        public static string Settings_System_FirmwareVersion {
            get {
                return ResourceManager.GetString("Settings_System_FirmwareVersion", resourceCulture);
            }
        }
        
        public static string Settings_System_ModelName {
            get {
                return ResourceManager.GetString("Settings_System_ModelName", resourceCulture);
            }
        }
        
        public static string Settings_System_ModelNumber {
            get {
                return ResourceManager.GetString("Settings_System_ModelNumber", resourceCulture);
            }
        }
        
        public static string Settings_System_SerialNumber {
            get {
                return ResourceManager.GetString("Settings_System_SerialNumber", resourceCulture);
            }
        }
        
        public static string Settings_Time_CurrentTime {
            get {
                return ResourceManager.GetString("Settings_Time_CurrentTime", resourceCulture);
            }
        }
        
        public static string Settings_Time_NewTime {
            get {
                return ResourceManager.GetString("Settings_Time_NewTime", resourceCulture);
            }
        }
        
        public static string Settings_Time_NoRtcMessage {
            get {
                return ResourceManager.GetString("Settings_Time_NoRtcMessage", resourceCulture);
            }
        }
        
        public static string Settings_Time_NotSet {
            get {
                return ResourceManager.GetString("Settings_Time_NotSet", resourceCulture);
            }
        }
        
        public static string Settings_Time_Ntp {
            get {
                return ResourceManager.GetString("Settings_Time_Ntp", resourceCulture);
            }
        }
        
        public static string Settings_Time_Ntp_IPAddress {
            get {
                return ResourceManager.GetString("Settings_Time_Ntp_IPAddress", resourceCulture);
            }
        }
        
        public static string Settings_Users_Administrator {
            get {
                return ResourceManager.GetString("Settings_Users_Administrator", resourceCulture);
            }
        }
        
        public static string Settings_Users_BasicUser {
            get {
                return ResourceManager.GetString("Settings_Users_BasicUser", resourceCulture);
            }
        }
        
        public static string Settings_Users_ConfirmPassword {
            get {
                return ResourceManager.GetString("Settings_Users_ConfirmPassword", resourceCulture);
            }
        }
        
        public static string Settings_Users_ConfirmPasswordDoNotMatch {
            get {
                return ResourceManager.GetString("Settings_Users_ConfirmPasswordDoNotMatch", resourceCulture);
            }
        }
        
        public static string Settings_Users_EnableTimeout {
            get {
                return ResourceManager.GetString("Settings_Users_EnableTimeout", resourceCulture);
            }
        }
        
        public static string Settings_Users_Minutes {
            get {
                return ResourceManager.GetString("Settings_Users_Minutes", resourceCulture);
            }
        }
        
        public static string Settings_Users_Password {
            get {
                return ResourceManager.GetString("Settings_Users_Password", resourceCulture);
            }
        }
        
        public static string Settings_Users_PasswordHint {
            get {
                return ResourceManager.GetString("Settings_Users_PasswordHint", resourceCulture);
            }
        }
        
        public static string Settings_Users_SetTimeout {
            get {
                return ResourceManager.GetString("Settings_Users_SetTimeout", resourceCulture);
            }
        }
        
        public static string Settings_Users_Timeout {
            get {
                return ResourceManager.GetString("Settings_Users_Timeout", resourceCulture);
            }
        }
        
        public static string Settings_Users_TimeoutChangeFailed {
            get {
                return ResourceManager.GetString("Settings_Users_TimeoutChangeFailed", resourceCulture);
            }
        }
        
        public static string Settings_Users_TimeoutChangeSucceed {
            get {
                return ResourceManager.GetString("Settings_Users_TimeoutChangeSucceed", resourceCulture);
            }
        }
        
        public static string Settings_Users_UpdateUser {
            get {
                return ResourceManager.GetString("Settings_Users_UpdateUser", resourceCulture);
            }
        }
        
        public static string Settings_Users_User1 {
            get {
                return ResourceManager.GetString("Settings_Users_User1", resourceCulture);
            }
        }
        
        public static string Settings_Users_User2 {
            get {
                return ResourceManager.GetString("Settings_Users_User2", resourceCulture);
            }
        }
        
        public static string Settings_Users_User3 {
            get {
                return ResourceManager.GetString("Settings_Users_User3", resourceCulture);
            }
        }
        
        public static string Settings_Users_User4 {
            get {
                return ResourceManager.GetString("Settings_Users_User4", resourceCulture);
            }
        }
        
        public static string Settings_Users_Username {
            get {
                return ResourceManager.GetString("Settings_Users_Username", resourceCulture);
            }
        }
        
        public static string Settings_Users_UsernameHint {
            get {
                return ResourceManager.GetString("Settings_Users_UsernameHint", resourceCulture);
            }
        }
        
        public static string Settings_Users_UserRole {
            get {
                return ResourceManager.GetString("Settings_Users_UserRole", resourceCulture);
            }
        }
        
        public static string Settings_Users_UserUpdateFailed {
            get {
                return ResourceManager.GetString("Settings_Users_UserUpdateFailed", resourceCulture);
            }
        }
        
        public static string Settings_Users_UserUpdateSucceed {
            get {
                return ResourceManager.GetString("Settings_Users_UserUpdateSucceed", resourceCulture);
            }
        }
        
        public static string SettingsContainer_BackupAndRestore {
            get {
                return ResourceManager.GetString("SettingsContainer_BackupAndRestore", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Connections {
            get {
                return ResourceManager.GetString("SettingsContainer_Connections", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Connections_FixErrors {
            get {
                return ResourceManager.GetString("SettingsContainer_Connections_FixErrors", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Connections_PairSlotNotSameCanvas {
            get {
                return ResourceManager.GetString("SettingsContainer_Connections_PairSlotNotSameCanvas", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Connections_SlotHasUsed {
            get {
                return ResourceManager.GetString("SettingsContainer_Connections_SlotHasUsed", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Connections_SlotIsNull {
            get {
                return ResourceManager.GetString("SettingsContainer_Connections_SlotIsNull", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Connections_SlotNotPresentOnHardware {
            get {
                return ResourceManager.GetString("SettingsContainer_Connections_SlotNotPresentOnHardware", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Constraints {
            get {
                return ResourceManager.GetString("SettingsContainer_Constraints", resourceCulture);
            }
        }
        
        public static string SettingsContainer_ObsaLix {
            get {
                return ResourceManager.GetString("SettingsContainer_ObsaLix", resourceCulture);
            }
        }
        
        public static string SettingsContainer_EventLog {
            get {
                return ResourceManager.GetString("SettingsContainer_EventLog", resourceCulture);
            }
        }
        
        public static string SettingsContainer_FirmwareAndDefaults {
            get {
                return ResourceManager.GetString("SettingsContainer_FirmwareAndDefaults", resourceCulture);
            }
        }
        
        public static string SettingsContainer_FirmwareAndDefaults_Message_ErrorCopyingBootFile {
            get {
                return ResourceManager.GetString("SettingsContainer_FirmwareAndDefaults_Message_ErrorCopyingBootFile", resourceCulture);
            }
        }
        
        public static string SettingsContainer_FirmwareAndDefaults_Message_ErrorCopyingDataFile {
            get {
                return ResourceManager.GetString("SettingsContainer_FirmwareAndDefaults_Message_ErrorCopyingDataFile", resourceCulture);
            }
        }
        
        public static string SettingsContainer_FirmwareAndDefaults_Message_ErrorUpdating {
            get {
                return ResourceManager.GetString("SettingsContainer_FirmwareAndDefaults_Message_ErrorUpdating", resourceCulture);
            }
        }
        
        public static string SettingsContainer_FirmwareAndDefaults_Message_InvalidFile {
            get {
                return ResourceManager.GetString("SettingsContainer_FirmwareAndDefaults_Message_InvalidFile", resourceCulture);
            }
        }
        
        public static string SettingsContainer_FirmwareAndDefaults_Message_NoFileSpecified {
            get {
                return ResourceManager.GetString("SettingsContainer_FirmwareAndDefaults_Message_NoFileSpecified", resourceCulture);
            }
        }
        
        public static string SettingsContainer_FirmwareAndDefaults_Message_ResetFactoryFailed {
            get {
                return ResourceManager.GetString("SettingsContainer_FirmwareAndDefaults_Message_ResetFactoryFailed", resourceCulture);
            }
        }
        
        public static string SettingsContainer_FirmwareAndDefaults_Message_ResetFactorySucceed {
            get {
                return ResourceManager.GetString("SettingsContainer_FirmwareAndDefaults_Message_ResetFactorySucceed", resourceCulture);
            }
        }
        
        public static string SettingsContainer_General {
            get {
                return ResourceManager.GetString("SettingsContainer_General", resourceCulture);
            }
        }
        
        public static string SettingsContainer_HttpsCertificates {
            get {
                return ResourceManager.GetString("SettingsContainer_HttpsCertificates", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Information {
            get {
                return ResourceManager.GetString("SettingsContainer_Information", resourceCulture);
            }
        }
        
        public static string SettingsContainer_IPStreams {
            get {
                return ResourceManager.GetString("SettingsContainer_IPStreams", resourceCulture);
            }
        }
        
        public static string SettingsContainer_ModuleConfiguration {
            get {
                return ResourceManager.GetString("SettingsContainer_ModuleConfiguration", resourceCulture);
            }
        }
        
        public static string SettingsContainer_ModuleHealth {
            get {
                return ResourceManager.GetString("SettingsContainer_ModuleHealth", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Networking {
            get {
                return ResourceManager.GetString("SettingsContainer_Networking", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Playlists {
            get {
                return ResourceManager.GetString("SettingsContainer_Playlists", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Settings {
            get {
                return ResourceManager.GetString("SettingsContainer_Settings", resourceCulture);
            }
        }
        
        public static string SettingsContainer_SlotStatus {
            get {
                return ResourceManager.GetString("SettingsContainer_SlotStatus", resourceCulture);
            }
        }
        
        public static string SettingsContainer_System {
            get {
                return ResourceManager.GetString("SettingsContainer_System", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Time {
            get {
                return ResourceManager.GetString("SettingsContainer_Time", resourceCulture);
            }
        }
        
        public static string SettingsContainer_Users {
            get {
                return ResourceManager.GetString("SettingsContainer_Users", resourceCulture);
            }
        }
        
        public static string SlotNoHardware {
            get {
                return ResourceManager.GetString("SlotNoHardware", resourceCulture);
            }
        }
        
        public static string SourceConfiguration {
            get {
                return ResourceManager.GetString("SourceConfiguration", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Bottom {
            get {
                return ResourceManager.GetString("SourceConfiguration_Bottom", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Brightness {
            get {
                return ResourceManager.GetString("SourceConfiguration_Brightness", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_ColorScale {
            get {
                return ResourceManager.GetString("SourceConfiguration_ColorScale", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Contrast {
            get {
                return ResourceManager.GetString("SourceConfiguration_Contrast", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_EDIDFilename {
            get {
                return ResourceManager.GetString("SourceConfiguration_EDIDFilename", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Equipment {
            get {
                return ResourceManager.GetString("SourceConfiguration_Equipment", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_FixedName {
            get {
                return ResourceManager.GetString("SourceConfiguration_FixedName", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_HDCP {
            get {
                return ResourceManager.GetString("SourceConfiguration_HDCP", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_HDCPEnabled {
            get {
                return ResourceManager.GetString("SourceConfiguration_HDCPEnabled", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_HPhase {
            get {
                return ResourceManager.GetString("SourceConfiguration_HPhase", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Left {
            get {
                return ResourceManager.GetString("SourceConfiguration_Left", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Name {
            get {
                return ResourceManager.GetString("SourceConfiguration_Name", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_PreviewVideo {
            get {
                return ResourceManager.GetString("SourceConfiguration_PreviewVideo", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Resolution {
            get {
                return ResourceManager.GetString("SourceConfiguration_Resolution", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Right {
            get {
                return ResourceManager.GetString("SourceConfiguration_Right", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_SlotCardType {
            get {
                return ResourceManager.GetString("SourceConfiguration_SlotCardType", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_SourceLossColor {
            get {
                return ResourceManager.GetString("SourceConfiguration_SourceLossColor", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_SourceType {
            get {
                return ResourceManager.GetString("SourceConfiguration_SourceType", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Status {
            get {
                return ResourceManager.GetString("SourceConfiguration_Status", resourceCulture);
            }
        }
        
        public static string SourceConfiguration_Top {
            get {
                return ResourceManager.GetString("SourceConfiguration_Top", resourceCulture);
            }
        }
        
        public static string SourceProperties_AccountForBezel {
            get {
                return ResourceManager.GetString("SourceProperties_AccountForBezel", resourceCulture);
            }
        }
        
        public static string SourceProperties_Border {
            get {
                return ResourceManager.GetString("SourceProperties_Border", resourceCulture);
            }
        }
        
        public static string SourceProperties_FlipHorizontally {
            get {
                return ResourceManager.GetString("SourceProperties_FlipHorizontally", resourceCulture);
            }
        }
        
        public static string SourceProperties_FlipVertically {
            get {
                return ResourceManager.GetString("SourceProperties_FlipVertically", resourceCulture);
            }
        }
        
        public static string SourceProperties_InputNullWarning {
            get {
                return ResourceManager.GetString("SourceProperties_InputNullWarning", resourceCulture);
            }
        }
        
        public static string SourceProperties_InputSlot {
            get {
                return ResourceManager.GetString("SourceProperties_InputSlot", resourceCulture);
            }
        }
        
        public static string SourceProperties_Name {
            get {
                return ResourceManager.GetString("SourceProperties_Name", resourceCulture);
            }
        }
        
        public static string SourceProperties_Pixels {
            get {
                return ResourceManager.GetString("SourceProperties_Pixels", resourceCulture);
            }
        }
        
        public static string SourceProperties_Resolution {
            get {
                return ResourceManager.GetString("SourceProperties_Resolution", resourceCulture);
            }
        }
        
        public static string SourceProperties_VideoQuality {
            get {
                return ResourceManager.GetString("SourceProperties_VideoQuality", resourceCulture);
            }
        }
        
        public static string Static {
            get {
                return ResourceManager.GetString("Static", resourceCulture);
            }
        }
        
        public static string Synchronized {
            get {
                return ResourceManager.GetString("Synchronized", resourceCulture);
            }
        }
        
        public static string Take {
            get {
                return ResourceManager.GetString("Take", resourceCulture);
            }
        }
        
        public static string TakePreset {
            get {
                return ResourceManager.GetString("TakePreset", resourceCulture);
            }
        }
        
        public static string TemplateFiles {
            get {
                return ResourceManager.GetString("TemplateFiles", resourceCulture);
            }
        }
        
        public static string TestPattern {
            get {
                return ResourceManager.GetString("TestPattern", resourceCulture);
            }
        }
        
        public static string TestPattern_ShouldHaveObjectsMessage {
            get {
                return ResourceManager.GetString("TestPattern_ShouldHaveObjectsMessage", resourceCulture);
            }
        }
        
        public static string TestPattern_ShouldHaveObjectsTitle {
            get {
                return ResourceManager.GetString("TestPattern_ShouldHaveObjectsTitle", resourceCulture);
            }
        }
        
        public static string TextFiles {
            get {
                return ResourceManager.GetString("TextFiles", resourceCulture);
            }
        }
        
        public static string Thumbnail {
            get {
                return ResourceManager.GetString("Thumbnail", resourceCulture);
            }
        }
        
        public static string UHQ {
            get {
                return ResourceManager.GetString("UHQ", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string UndoAll {
            get {
                return ResourceManager.GetString("UndoAll", resourceCulture);
            }
        }
        
        public static string Username {
            get {
                return ResourceManager.GetString("Username", resourceCulture);
            }
        }
        
        public static string VideoWall_WindowUsage {
            get {
                return ResourceManager.GetString("VideoWall_WindowUsage", resourceCulture);
            }
        }
        
        public static string VideoWall_WindowUsage_SystemUsageEHQ {
            get {
                return ResourceManager.GetString("VideoWall_WindowUsage_SystemUsageEHQ", resourceCulture);
            }
        }
        
        public static string VideoWall_WindowUsage_SystemUsageHQ {
            get {
                return ResourceManager.GetString("VideoWall_WindowUsage_SystemUsageHQ", resourceCulture);
            }
        }
        
        public static string VideoWall_WindowUsage_SystemUsagePreview {
            get {
                return ResourceManager.GetString("VideoWall_WindowUsage_SystemUsagePreview", resourceCulture);
            }
        }
        
        public static string VideoWall_WindowUsage_VideoWallWindowUsage {
            get {
                return ResourceManager.GetString("VideoWall_WindowUsage_VideoWallWindowUsage", resourceCulture);
            }
        }
        
        public static string VideoWallOverview {
            get {
                return ResourceManager.GetString("VideoWallOverview", resourceCulture);
            }
        }
        
        public static string VideoWallsOverview_TextBlock_ConfigurationName {
            get {
                return ResourceManager.GetString("VideoWallsOverview_TextBlock_ConfigurationName", resourceCulture);
            }
        }
        
        public static string VideoWallsOverview_TextBlock_Name {
            get {
                return ResourceManager.GetString("VideoWallsOverview_TextBlock_Name", resourceCulture);
            }
        }
        
        public static string VideoWallsOverview_TextBlock_VideoWall {
            get {
                return ResourceManager.GetString("VideoWallsOverview_TextBlock_VideoWall", resourceCulture);
            }
        }
        
        public static string VideoWallsOverview_TextBlock_VideoWallNames {
            get {
                return ResourceManager.GetString("VideoWallsOverview_TextBlock_VideoWallNames", resourceCulture);
            }
        }
        
        public static string ViewReleaseNotes {
            get {
                return ResourceManager.GetString("ViewReleaseNotes", resourceCulture);
            }
        }
        
        public static string WallEditor_AddDisplay {
            get {
                return ResourceManager.GetString("WallEditor_AddDisplay", resourceCulture);
            }
        }
        
        public static string WallEditor_AddSource {
            get {
                return ResourceManager.GetString("WallEditor_AddSource", resourceCulture);
            }
        }
        
        public static string WallEditor_AskFixInputsOutputsMessage {
            get {
                return ResourceManager.GetString("WallEditor_AskFixInputsOutputsMessage", resourceCulture);
            }
        }
        
        public static string WallEditor_AskFixInputsOutputsTitle {
            get {
                return ResourceManager.GetString("WallEditor_AskFixInputsOutputsTitle", resourceCulture);
            }
        }
        
        public static string WallEditor_AskSaveTitle {
            get {
                return ResourceManager.GetString("WallEditor_AskSaveTitle", resourceCulture);
            }
        }
        
        public static string WallEditor_AskSaveToDeviceMessage {
            get {
                return ResourceManager.GetString("WallEditor_AskSaveToDeviceMessage", resourceCulture);
            }
        }
        
        public static string WallEditor_AskSaveToDiskMessage {
            get {
                return ResourceManager.GetString("WallEditor_AskSaveToDiskMessage", resourceCulture);
            }
        }
        
        public static string WallEditor_CheckBox_MaintainRatio {
            get {
                return ResourceManager.GetString("WallEditor_CheckBox_MaintainRatio", resourceCulture);
            }
        }
        
        public static string WallEditor_ErrorTake {
            get {
                return ResourceManager.GetString("WallEditor_ErrorTake", resourceCulture);
            }
        }
        
        public static string WallEditor_PixelMode {
            get {
                return ResourceManager.GetString("WallEditor_PixelMode", resourceCulture);
            }
        }
        
        public static string WallEditor_TextBlock_Displays {
            get {
                return ResourceManager.GetString("WallEditor_TextBlock_Displays", resourceCulture);
            }
        }
        
        public static string WallEditor_TextBlock_Height {
            get {
                return ResourceManager.GetString("WallEditor_TextBlock_Height", resourceCulture);
            }
        }
        
        public static string WallEditor_TextBlock_Rotation {
            get {
                return ResourceManager.GetString("WallEditor_TextBlock_Rotation", resourceCulture);
            }
        }
        
        public static string WallEditor_TextBlock_Width {
            get {
                return ResourceManager.GetString("WallEditor_TextBlock_Width", resourceCulture);
            }
        }
        
        public static string WallEditor_TextBlock_Windows {
            get {
                return ResourceManager.GetString("WallEditor_TextBlock_Windows", resourceCulture);
            }
        }
        
        public static string WallEditor_TextBlock_X {
            get {
                return ResourceManager.GetString("WallEditor_TextBlock_X", resourceCulture);
            }
        }
        
        public static string WallEditor_TextBlock_Y {
            get {
                return ResourceManager.GetString("WallEditor_TextBlock_Y", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_AlignBottom {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_AlignBottom", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_AlignCenter {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_AlignCenter", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_AlignLeft {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_AlignLeft", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_AlignMiddle {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_AlignMiddle", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_AlignRight {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_AlignRight", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_AlignTop {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_AlignTop", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_DistributeBottom {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_DistributeBottom", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_DistributeHorizontally {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_DistributeHorizontally", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_DistributeLeft {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_DistributeLeft", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_DistributeRight {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_DistributeRight", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_DistributeTop {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_DistributeTop", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_DistributeVertically {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_DistributeVertically", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_EdgeBlend {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_EdgeBlend", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_MoveObjectsToCenter {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_MoveObjectsToCenter", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_ResizeSame {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_ResizeSame", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_Snap {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_Snap", resourceCulture);
            }
        }
        
        public static string WallEditor_ToolTip_Warping {
            get {
                return ResourceManager.GetString("WallEditor_ToolTip_Warping", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        public static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }
        
        public static string Window {
            get {
                return ResourceManager.GetString("Window", resourceCulture);
            }
        }
        
        public static string Windows {
            get {
                return ResourceManager.GetString("Windows", resourceCulture);
            }
        }
        
        public static string WindowsAvailable {
            get {
                return ResourceManager.GetString("WindowsAvailable", resourceCulture);
            }
        }
        
        public static string WindowSources {
            get {
                return ResourceManager.GetString("WindowSources", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
