/*
 * Pairs a model item with the name of one of its properties; GetUpdatePollingProperties yields
 * these to list what to poll.
 */
namespace ObsaLix.Core.Model
{
    public class UpdatePropertyItem
    {
        public DaltalinBase Item { get; set; }
        public string PropertyName { get; set; }

        public UpdatePropertyItem(DaltalinBase item, string propertyName)
        {
            Item = item;
            PropertyName = propertyName;
        }
    }
}
