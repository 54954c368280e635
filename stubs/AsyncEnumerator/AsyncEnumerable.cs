// Stand-in for the AsyncEnumerator package (System.Collections.Async, 2.x shape): a producer that yields
// items one at a time through Yield.ReturnAsync, consumed with ForEachAsync/ToListAsync or a plain foreach.
// Written from the core's calls; it is not the package's code.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace System.Collections.Async
{
    public interface IAsyncEnumerator<out T> : IEnumerator<T>
    {
        Task<bool> MoveNextAsync(CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IAsyncEnumerable<out T> : IEnumerable<T>
    {
        IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default(CancellationToken));
    }

    public class AsyncEnumerable<T> : IAsyncEnumerable<T>
    {
        private readonly Func<AsyncEnumerator<T>.Yield, Task> _producer;

        public AsyncEnumerable(Func<AsyncEnumerator<T>.Yield, Task> producer)
        {
            _producer = producer ?? throw new ArgumentNullException(nameof(producer));
        }

        public IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default(CancellationToken))
            => new AsyncEnumerator<T>(_producer, cancellationToken);

        public IEnumerator<T> GetEnumerator() => GetAsyncEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Runs the producer step by step: each MoveNextAsync lets it run until its next ReturnAsync or its end.</summary>
    public sealed class AsyncEnumerator<T> : IAsyncEnumerator<T>
    {
        public sealed class Yield
        {
            private readonly AsyncEnumerator<T> _owner;
            internal Yield(AsyncEnumerator<T> owner) { _owner = owner; }

            public CancellationToken CancellationToken => _owner._token;

            public Task ReturnAsync(T item) => _owner.OnYield(item);
        }

        private readonly Func<Yield, Task> _producer;
        private readonly CancellationToken _token;
        private TaskCompletionSource<bool> _itemReady;
        private TaskCompletionSource<bool> _resume;
        private Task _producerTask;

        public AsyncEnumerator(Func<Yield, Task> producer, CancellationToken token)
        {
            _producer = producer;
            _token = token;
        }

        public T Current { get; private set; }

        object IEnumerator.Current => Current;

        public Task<bool> MoveNextAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            _itemReady = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (_producerTask == null)
                _producerTask = Task.Run(RunProducerAsync);
            else
                _resume.TrySetResult(true);
            return _itemReady.Task;
        }

        private async Task RunProducerAsync()
        {
            try
            {
                await _producer(new Yield(this)).ConfigureAwait(false);
                _itemReady.TrySetResult(false);
            }
            catch (OperationCanceledException) when (!_token.IsCancellationRequested)
            {
                _itemReady.TrySetResult(false);
            }
            catch (Exception ex)
            {
                _itemReady.TrySetException(ex);
            }
        }

        private Task OnYield(T item)
        {
            _token.ThrowIfCancellationRequested();
            Current = item;
            _resume = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var resume = _resume.Task;
            _itemReady.TrySetResult(true);
            return resume;
        }

        public bool MoveNext() => MoveNextAsync().GetAwaiter().GetResult();

        public void Reset() => throw new NotSupportedException();

        public void Dispose() => _resume?.TrySetCanceled();
    }

    public static class AsyncEnumerableExtensions
    {
        public static async Task ForEachAsync<T>(this IAsyncEnumerable<T> source, Action<T> action, CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var e = source.GetAsyncEnumerator(cancellationToken))
                while (await e.MoveNextAsync(cancellationToken).ConfigureAwait(false))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    action(e.Current);
                }
        }

        public static async Task<List<T>> ToListAsync<T>(this IAsyncEnumerable<T> source, CancellationToken cancellationToken = default(CancellationToken))
        {
            var list = new List<T>();
            await source.ForEachAsync(list.Add, cancellationToken).ConfigureAwait(false);
            return list;
        }
    }

    /// <summary>The static class the core names in a using alias.</summary>
    public static class AsyncEnumerable
    {
    }
}
