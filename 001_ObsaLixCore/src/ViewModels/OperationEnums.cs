/*
 * Groups small enums for the wall editor: zoom actions, arrow and delete keys, position modes and
 * alignments, change notices for position, edge blend, snapping and selection, and settings page
 * types. It also declares an interface that reads and writes an integer property of a placeable
 * item by name.
 */
namespace ObsaLix.Core.ViewModels
{
	public enum ZoomAction
	{
		ZoomIn,
		ZoomOut,
		ZoomToValue,
		SetZoomToFit
	}

    public enum WallKeyHandler
    {
        Left,
        Right,
        Up,
        Down,
        Delete
    }

    public enum PositionMode
    {
        Alignment,
        Absolute
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }

    public enum PositionChangedAction
    {
        Update,
        RecordInitial,
		RecordInitialAllItems,
		Completed
	}

	public enum EdgeBlendChangedStatus
	{
		MoveStarted,
		MoveCompleted,
		Reset
	}

	public enum EditorItemSnapChangedAction
	{
		Add,
		Remove
	}

	public enum SelectionChangedAction
	{
		Add,
		Remove,
		Refresh,
		Clear
	}

	public enum SettingTypes
	{
		None,
		General,
		ObsaLix,
		Networking,
		Users,
		Connections,
		FirmwareAndDefaults,
		BackupAndRestore,
		System,
		SlotStatus,
		Playlists,
		Constraints,
		CardConfiguration,
		FrontPanelMapping,
		FrontPanelSettings,
		IPStreamConfiguration,
		Certificates,
		Time
	}

	public interface IEditorItemProperty
	{
		/// <summary>
		/// propertyName chooses which integer property of the item is read or written, so one
		/// implementation can serve several properties.
		/// </summary>
		int GetValue(Model.IPlaceableItem item, string propertyName);
		void SetValue(Model.IPlaceableItem item, int newValue, string propertyName);
	}
}
