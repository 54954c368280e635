/*
 * Models an audio card with two inputs and four outputs. The constructor records the card type and
 * the combined input-plus-output category as default values, then creates an empty input
 * collection. Create must then be called with the configuration; it fills the card with one analog
 * input, one S/PDIF input and four S/PDIF outputs, each built by the configuration's ModelBuilder.
 * GetConnectors lists the inputs and then the outputs, and the card reports no resolutions.
 */
using ObsaLix.Core.Devices;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    [CardType(CardTypeID)]
    public class Audio2Input4OutputCard : OutputCard, IInputCard, IC3510SupportCard
    {
        public const string CardTypeID = "AUDIO 2-IN 4-OUT";

        public Audio2Input4OutputCard ()
        {
            SetValue(CardTypeID, "CardType", Operation.DefaultValue);
            SetValue(AllowedCardCategory.Input | AllowedCardCategory.Output, "AllowedCardCategory", Operation.DefaultValue);

            InputConnectors = new InputConnectorCollection(this);
        }

        /// <summary>
        /// Configuration is assigned before the adds because each Create call reads
        /// Configuration.ModelBuilder. The outputs are numbered 1 to 4 through the anonymous Number
        /// argument.
        /// </summary>
        public void Create(CORIOmaster configuration)
        {
            Configuration = configuration;

            InputConnectors.Add(Configuration.ModelBuilder.Create<AnalogAudioInputConnector>(new { Configuration }));
            InputConnectors.Add(Configuration.ModelBuilder.Create<SPDIFInputConnector>(new { Configuration }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<SPDIFOutputConnector>(new { Configuration, Number = 1 }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<SPDIFOutputConnector>(new { Configuration, Number = 2 }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<SPDIFOutputConnector>(new { Configuration, Number = 3 }));
            OutputConnectors.Add(Configuration.ModelBuilder.Create<SPDIFOutputConnector>(new { Configuration, Number = 4 }));
        }

        /// <summary>
        /// Lazy iterator that yields inputs before outputs. After Create the order is: analog
        /// input, S/PDIF input, then outputs 1 to 4.
        /// </summary>
        public override IEnumerable<Connector> GetConnectors()
        {
            foreach (InputConnector connector in InputConnectors)
            {
                yield return connector;
            }

            foreach(OutputConnector connector in OutputConnectors)
            {
                yield return connector;
            }
        }

        /// <summary>
        /// Always an empty sequence.
        /// </summary>
        public override IEnumerable<Resolution> Resolutions { get { yield break; } }

        /// <summary>
        /// Created in the constructor with this card as its owner, and excluded from XML
        /// serialization.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public InputConnectorCollection InputConnectors { get; }
    }
}
