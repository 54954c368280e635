/*
 * Turns media listing lines into browser items. The numeric type id in the first field selects a
 * resolver from a cache that is filled on first use.
 */
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Platform.IoC;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser.ItemResolvers
{
    public class MediaItemFactory
    {
        private Dictionary<string, IItemResolver> _resolverCache = new Dictionary<string, IItemResolver>();

        public void CacheItemResolvers()
        {
            foreach (var type in GetType().GetTypeInfo().Assembly.CreatableTypes().Inherits<IItemResolver>())
            {
                var resolver = ObjectCreator.Create(type) as IItemResolver;

                // Resolvers are keyed by their ID as text. Dictionary.Add throws if two resolvers
                // share an ID.
                _resolverCache.Add(resolver.ID.ToString(), resolver);
            }
        }

        public MediaBrowserItem Create(FolderItem parent, string line, object initObject = null)
        {
            if (_resolverCache.Count == 0)
            {
                CacheItemResolvers();
            }                   

            string itemTypeID = line.Split(',')[0];

            IItemResolver resolver;
            if (!_resolverCache.TryGetValue(itemTypeID, out resolver))
            {
                // Unknown ids fall back to the resolver with ID -1. For example, "8,..." goes to
                // VideoItemResolver, while "99,..." goes to UnknownFileSystemItemResolver.
                resolver = _resolverCache["-1"];
            }            

            return resolver.Invoke(parent, line);
        }
    }
}
