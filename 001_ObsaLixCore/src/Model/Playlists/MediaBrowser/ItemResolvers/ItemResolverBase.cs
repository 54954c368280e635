/*
 * Base for typed resolvers. Subclasses supply an ID and OnInvoke. The explicit
 * IItemResolver.Invoke lets callers that hold resolvers of mixed types receive every result as a
 * MediaBrowserItem.
 */
namespace ObsaLix.Core.Model.Playlists.MediaBrowser.ItemResolvers
{
   public abstract class ItemResolverBase<T> : IItemResolver
      where T : MediaBrowserItem
   {
      public abstract int ID { get; }
      public abstract T OnInvoke(FolderItem parent, string line);

      public T Invoke(FolderItem parent, string line)
      {
         return OnInvoke(parent, line);
      }

      MediaBrowserItem IItemResolver.Invoke(FolderItem parent, string line)
      {
         return Invoke(parent, line);
      }
   }
}
