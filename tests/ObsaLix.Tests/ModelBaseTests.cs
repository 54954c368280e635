/*
 * Exercises the model base under one CORIOmaster configuration and a Canvas built from it. It
 * covers property writes with their events and messenger notices, accepting changes, batched
 * revisions that are moved to, undone and redone, and how ObjectCreator matches init values to
 * Create. The constructor resets the container and registers the messenger before any model is
 * made, so the canvas's PropertyChangedMessage reaches the messenger these tests subscribe to.
 */
using System.Collections.Generic;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>
    /// The model base the configuration is built on: values, change tracking, undo revisions, and
    /// ObjectCreator handing init values to Create. Each test starts with a fresh container.
    /// </summary>
    public class ModelBaseTests
    {
        private readonly IMvxMessenger _messenger = new MvxMessenger();
        private readonly CORIOmaster _configuration;
        private readonly Canvas _canvas;

        public ModelBaseTests()
        {
            // xUnit makes a new instance for each test, so this reset runs before every test.
            MvxSimpleIoCContainer.Initialize();
            Mvx.RegisterSingleton(_messenger);
            _configuration = ObjectCreator.Create<CORIOmaster>();
            // The canvas comes from the configuration's ModelBuilder, with the anonymous object's
            // configuration and number passed as init values.
            _canvas = _configuration.ModelBuilder.Create<Canvas>(new { configuration = _configuration, number = 1 });
        }

        [Fact]
        public void SetValueReadsBackAndRaisesPropertyChangedAndMessage()
        {
            var raised = new List<string>();
            _canvas.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            PropertyChangedMessage message = null;
            // The strong reference keeps the lambda subscribed for the whole test. The Sender
            // check drops notices sent by any other model.
            _messenger.Subscribe<PropertyChangedMessage>(m => { if (m.Sender == _canvas) message = m; }, MvxReference.Strong);

            _canvas.AudioVolume = 42;

            Assert.Equal(42, _canvas.AudioVolume);
            Assert.Contains("AudioVolume", raised);
            Assert.Equal("AudioVolume", message.PropertyName);
            Assert.Equal(42, message.NewValue);
        }

        [Fact]
        public void AcceptedChangesAreNoLongerChanges()
        {
            // Accepting first sets the baseline, so only the later write to AudioVolume counts as
            // a change.
            _canvas.AcceptChanges();
            Assert.False(_canvas.HasChanges());

            _canvas.AudioVolume = 42;
            Assert.True(_canvas.HasChanges());
            Assert.True(_canvas.HasChanged("AudioVolume"));

            // The configuration accepts for its whole tree through a message.
            _configuration.AcceptChanges();
            Assert.False(_canvas.HasChanges());
            Assert.Equal(42, _canvas.AudioVolume);
        }

        [Fact]
        public void RevisionsUndoAndRedoValuesAndCollections()
        {
            var layout = _configuration.ModelBuilder.Create<Layout>(new { configuration = _configuration, number = 1 });
            // As the asserts below trace, revision 0 holds the values from creation (volume 100,
            // no layouts), revision 1 the first batch (10 plus the layout), and revision 3 the
            // second batch (20).
            _configuration.IncrementRevision();

            // Begin and End bracket several writes, including a collection Add, so they move back
            // and forth together.
            _configuration.BeginBatchUpdates();
            _canvas.AudioVolume = 10;
            _canvas.LayoutList.Add(layout);
            _configuration.EndBatchUpdates();

            _configuration.BeginBatchUpdates();
            _canvas.AudioVolume = 20;
            _configuration.EndBatchUpdates();

            _configuration.MoveToRevision(1);
            Assert.Equal(10, _canvas.AudioVolume);
            Assert.Contains(layout, _canvas.LayoutList);

            // Moving back both removes the layout from the list and resets the layout's own Canvas
            // to Canvas.NoCanvas, so each side of the link is undone.
            _configuration.MoveToRevision(0);
            Assert.Equal(100, _canvas.AudioVolume);
            Assert.Empty(_canvas.LayoutList);
            Assert.Same(Canvas.NoCanvas, layout.Canvas);

            _configuration.MoveToRevision(3);
            Assert.Equal(20, _canvas.AudioVolume);

            // Undo and Redo step one revision from the current one, here between 20 and 10.
            _configuration.Undo();
            Assert.Equal(10, _canvas.AudioVolume);
            _configuration.Redo();
            Assert.Equal(20, _canvas.AudioVolume);
        }

        [Fact]
        public void ObjectCreatorPassesInitValuesToCreate()
        {
            // By name, ...
            var byName = ObjectCreator.Create<Canvas>(new { configuration = _configuration, number = 3 });
            Assert.Same(_configuration, byName.Configuration);
            Assert.Equal(3, byName.Number);
            // WindowList is not null afterwards, so the Canvas is set up beyond the two values
            // passed to it.
            Assert.NotNull(byName.WindowList);

            // ... by type when the names differ, ...
            var byType = ObjectCreator.Create<Canvas>(new { device = _configuration, index = 4 });
            Assert.Same(_configuration, byType.Configuration);
            // Here device becomes the configuration and index becomes the number.
            Assert.Equal(4, byType.Number);

            // ... by position from an argument wrapper, and to properties when there is no Create.
            var byPosition = ObjectCreator.Create<Canvas>(new Pair<CORIOmaster, int>(_configuration, 5));
            Assert.Equal(5, byPosition.Number);
            // The capitalised names match the connector's properties, which are set directly.
            var connector = ObjectCreator.Create<SPDIFOutputConnector>(new { Configuration = _configuration, Number = 2 });
            Assert.Same(_configuration, connector.Configuration);
            Assert.Equal(2, connector.Number);
        }
    }
}
