/*
 * Keeps one controller per interface type for a device. Create must run before Register, because
 * Register hands the current Device to each controller it adds. Lookups use the interface type
 * given at registration, not the controller's concrete type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObsaLix.Core.Devices.Controllers
{
    public class ControllerManager:IEnumerable<IController>
    {
        public CORIOmasterController Device                         { get; private set; }
        Dictionary<Type,IController> _controllers =  new Dictionary<Type, IController>();
        public Dictionary<Type, IController> Controllers
        {
            get { return _controllers; }
            set { _controllers = value; }
        }

        public void Create(CORIOmasterController device)
        {
            Device = device;
        }
        public void Register<TInterface>(IController c) where TInterface : IController
        {
            c.Registered(Device);
            // Add throws if the same interface is registered twice, and by then the controller has
            // already been attached to the device.
            Controllers.Add(typeof(TInterface), c);
        }
        public void Unregister<TInterface>() where TInterface : IController
        {
            if (Controllers.ContainsKey(typeof(TInterface)))
            {
                Controllers[typeof(TInterface)].Unregistered();
            }
            // Remove does nothing when the key is absent, so unregistering twice is harmless.
            Controllers.Remove(typeof(TInterface));
        }

        public T Get<T>() where T : IController
        {
            // Returns default, which is null for an interface, when nothing is registered, whereas
            // the indexer throws for a missing key.
            return Controllers.ContainsKey(typeof(T)) ? (T)Controllers[typeof(T)] : default(T);
        }

        public IEnumerator<IController> GetEnumerator()
        {
            return (IEnumerator<IController>)Controllers.Values.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Controllers.Values.GetEnumerator();
        }

        public IController this[Type key]
        {
            get { return Controllers[key]; }
        }
    }
}
