/*
 * Maps requested types to substitute implementation types, then builds instances through
 * ObjectCreator with an optional init object. A requested type with no mapping is built as itself.
 */
using System;
using System.Collections.Generic;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Devices {
    public class ModelBuilder : IModelBuilder {
        private Dictionary<Type, Type> _types = new Dictionary<Type, Type>();

        public Dictionary<Type, Type> Types
        {
            get { return _types; }
            set { _types = value; }
        }

        public void Add<TInterface, TImplementation>()
        {
            // Dictionary.Add throws if the same requested type is registered a second time.
            Types.Add(typeof(TInterface), typeof(TImplementation));
        }

        public object Create(Type type, object initObject = null) {
            if(Types.ContainsKey(type)) {
                type = Types[type];
            }
            return ObjectCreator.Create(type, initObject);
        }

        /// <summary>
        /// When a mapping exists, the created object is cast back to T, so the registered
        /// implementation must derive from or implement T.
        /// </summary>
        public T Create<T>(object initObject = null) {
            if(Types.ContainsKey(typeof(T))) {
                return (T) ObjectCreator.Create(Types[typeof(T)], initObject);
            }
            return ObjectCreator.Create<T>(initObject);
        }
    }
}
