/*
 * Groups a card's USB and internal storage under one node. Create links the card and its
 * configuration, then builds both children through the configuration's model builder.
 * Serialization writes each child into its own sub-element. Create must run before FullName or
 * OnSerialise is used, because both dereference objects that Create sets.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model.Storage
{
   public class MediaStorage : DaltalinBase
   {
      [XmlIgnore]
      [InternalOnlyProperty]
      public Card Card { get; set; }

      [XmlIgnore]
      [InternalOnlyProperty]
      public USBStorage USB { get; set; }

      [XmlIgnore]
      [InternalOnlyProperty]
      public InternalStorage Internal { get; set; }

      [XmlIgnore]
      [InternalOnlyProperty]
      public override string FullName
      {
         get { return Card.FullName + ".Storage"; }
         set { base.FullName = value; }
      }

      [XmlIgnore]
      [InternalOnlyProperty]
      public override string Alias
      {
         get { return base.Alias; }
         set { base.Alias = value; }
      }

      public void Create(Card card)
      {
         Card = card;
         // Configuration is taken from the card before the model builder is used, because the next
         // two lines reach the builder through it.
         Configuration = Card.Configuration;
         // Each child receives the card through an anonymous init object that is handed to
         // ObjectCreator.
         USB = Configuration.ModelBuilder.Create<USBStorage>(new {card});
         Internal = Configuration.ModelBuilder.Create<InternalStorage>(new {card});
      }

      public override void OnSerialise(XElement node, ISerializeManager manager)
      {
         // The USB and Local elements are added before the base class serializes this object's own
         // values. Their names are derived from this node's name.
         var usbNode = new XElement(node.PrefixWithParentNodeName("USB"));
         node.Add(usbNode);
         USB.Serialise(usbNode, manager);

         var localNode = new XElement(node.PrefixWithParentNodeName("Local"));
         node.Add(localNode);
         Internal.Serialise(localNode, manager);

         base.OnSerialise(node, manager);
      }
   }
}
