/*
 * Keeps a list of view models in step with a model collection. The constructor builds one view
 * model per source item with the factory and then subscribes to the source's CollectionChanged.
 * Adds, removes and moves are applied at the same indexes, and any other action rebuilds the whole
 * list. View models that implement IDisposable are disposed when removed or cleared. Dispose
 * unsubscribes before clearing, so no later source change refills the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ObsaLix.Core.MVVM
{
    /// <summary>
    /// One view model for each model of a source collection, made by the factory and kept in the same order
    /// as the source. Dispose stops following the source and disposes the view models.
    /// </summary>
    public class ObservableViewModelCollection<TViewModel, TModel> : ObservableCollection<TViewModel>, IDisposable
    {
        private readonly ObservableCollection<TModel> _source;
        private readonly Func<TModel, TViewModel> _viewModelFactory;

        public ObservableViewModelCollection(ObservableCollection<TModel> source, Func<TModel, TViewModel> viewModelFactory)
            : base(source.Select(viewModelFactory))
        {
            _source = source;
            _viewModelFactory = viewModelFactory;
            _source.CollectionChanged += OnSourceCollectionChanged;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Item i goes to NewStartingIndex + i; adding two models at index 3 places
                    // their view models at 3 and 4, in source order.
                    for (int i = 0; i < e.NewItems.Count; i++)
                        Insert(e.NewStartingIndex + i, _viewModelFactory((TModel)e.NewItems[i]));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        // Removing shifts the next old item into the same slot, so every pass uses
                        // OldStartingIndex; removing two items at index 1 removes index 1 twice.
                        DisposeViewModel(this[e.OldStartingIndex]);
                        RemoveAt(e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // The existing view model instance is moved, not recreated.
                    Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                default:
                    // Replace and Reset: build again from the source.
                    ClearViewModels();
                    foreach (var model in _source)
                        Add(_viewModelFactory(model));
                    break;
            }
        }

        private void ClearViewModels()
        {
            // Disposal happens before Clear, while the view models are still reachable through
            // this list.
            foreach (var viewModel in this)
                DisposeViewModel(viewModel);
            Clear();
        }

        private static void DisposeViewModel(TViewModel viewModel)
        {
            (viewModel as IDisposable)?.Dispose();
        }

        public void Dispose()
        {
            _source.CollectionChanged -= OnSourceCollectionChanged;
            ClearViewModels();
        }
    }
}
