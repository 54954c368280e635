namespace ObsaLix.Core.ViewModels.Dialogs
{
	/// <summary>
	/// Action commands for the module failed dialog
	/// </summary>
	public enum ModuleFailedDialogButtons
	{
		/// <summary>
		/// Either opens module configuration or dismisses the alert.
		/// </summary>
		GotoModuleConfiguration,
		Dismiss
	}
}
