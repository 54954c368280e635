/*
 * Holds a name that is fixed when the object is constructed.
 */
namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class Group
    {
        public string Name{ get; private set; }
        public Group(string name)
        {
            Name = name;
        }
    }
}
