using System;
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.WPF.Behaviors.DragDrop
{
    /// <summary>
    /// The payload of a playlist drag: the dragged item, the Guid of the control it left, and
    /// whether the drop inserts a copy or moves the item.
    /// </summary>
    public class DragContext
    {
        public object Data { get; set; }

        public Guid Guid { get; set; }

        public PlaylistItemDragBehviour PlaylistItemDragBehviour { get; set; }
    }
}
