/*
 * Maps card type IDs to card classes and builds cards through a model builder. CacheCardTypes
 * scans this class's assembly for creatable InputCard and OutputCard subclasses and keys each by
 * its CardTypeAttribute ID in upper case. Create fills that cache on first use and then resolves
 * IDs case-insensitively.
 */
using System;
using System.Collections.Generic;
using ObsaLix.Core.Devices;
using System.Reflection;
using MvvmCross.Platform;
using System.Linq;
using MvvmCross.Platform.IoC;

namespace ObsaLix.Core.Model.Cards
{
    #region CardFactory

    public class CardFactory
    {
        #region Fields

        private Dictionary<string, Type> _typeCache = new Dictionary<string, Type>();

        #endregion

        #region Public Methods

        public void CacheCardTypes()
        {
            var outputCards = GetType().GetTypeInfo().Assembly.CreatableTypes().Inherits<OutputCard>();
            var inputCards = GetType().GetTypeInfo().Assembly.CreatableTypes().Inherits<InputCard>();
            foreach (Type t in inputCards.Concat(outputCards))
            {
                CardTypeAttribute cta = t.GetCustomAttributes(typeof(CardTypeAttribute), true).FirstOrDefault() as CardTypeAttribute;
                if (cta != null)
                {
                    // Dictionary.Add throws on a repeated key, so two classes sharing an ID, or a
                    // second call on a filled cache, fail here.
                    _typeCache.Add(cta.CardTypeID.ToUpperInvariant(), t);
                }
                else
                {
                    throw new Exception(string.Format("Missing CardTypeAttribute on {0}", t));
                }
            }
        }

        public Card Create(IModelBuilder modelBuilder, string cardTypeID, object initObject = null)
        {
            if (_typeCache.Count == 0)
            {
                CacheCardTypes();
            }

            // An unknown ID or a failing builder is logged and turns into a NoCard, but a built
            // object that is not a Card comes back as null.
            try
            {
                Type cardType = _typeCache[cardTypeID.ToUpperInvariant()];
                return modelBuilder.Create(cardType, initObject) as Card;
            }
            catch (Exception e)
            {
                Mvx.TaggedError("CF", "Card: " + cardTypeID + ". Message: " + e.Message);
            }

            return new NoCard();
        }

        #endregion
    }

    #endregion
}
