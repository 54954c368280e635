/*
 * Holds the connectors of one card; inserting a connector hands it that card and the card's
 * configuration.
 */
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.Model
{
    public class ConnectorCollection<T> : ObservableNotifiableCollection<T> where T : Connector
    {
        public Card Card { get; set; }
        public ConnectorCollection(Card card)
        {
            Card = card;
        }
        protected override void InsertItem(int index, T item)
        {
            item.Card = Card;
            item.Configuration = Card.Configuration;
            // Zero means unnumbered, and such a connector gets Count + 1 before insertion. Adding
            // a zero-numbered connector to a collection of two gives it 3, whatever the index.
            if (item.Number == 0) item.Number = Count + 1;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var card = this[index].Card;
            Core.Model.Card.NullCard.Configuration = null;
            base.RemoveItem(index);
        }

    }

    public class OutputConnectorCollection : ConnectorCollection<OutputConnector>
    {
        public OutputConnectorCollection(Card card) :base(card)
        {
            
        }
    }

    public class InputConnectorCollection : ConnectorCollection<InputConnector>
    {
        public InputConnectorCollection(Card card) : base(card)
        {

        }
    }


}
