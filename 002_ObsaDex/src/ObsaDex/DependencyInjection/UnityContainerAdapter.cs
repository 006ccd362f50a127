/*
 * Puts one Unity container behind IDependencyContainer. The constructor creates the container, and
 * every register and resolve call goes to it. Registration overloads unwrap each lifetime adapter
 * and injection-member adapter into the Unity object held in its internal _backing field before
 * passing it on. Resolve calls pass an empty override array. Disposing the adapter disposes the
 * container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;

namespace ObsaDex.DependencyInjection
{
    public class UnityContainerAdapter : IDependencyContainer, IDisposable
    {
        /// <summary>
        /// Protected, so subclasses share the same container. Dispose(bool) releases it.
        /// </summary>
        protected UnityContainer _unityContainer;

        public UnityContainerAdapter()
        {
            _unityContainer = new UnityContainer();
        }

        public void RegisterInstance<T>(T instance)
        {
            _unityContainer.RegisterInstance(instance);
        }

        public void RegisterInstance<T>(T instance, string name)
        {
            _unityContainer.RegisterInstance(typeof(T), name, instance);
        }

        public void RegisterType<TFrom, TTo>(string name, params UnityInjectionMemberAdapter[] injectionMembers)
            where TTo : TFrom
        {
            // Each adapter contributes its internal InjectionMember. With no adapters, an empty
            // array is passed and only the type mapping is registered.
            _unityContainer.RegisterType<TFrom, TTo>(name, injectionMembers.Select(member => member._backing).ToArray());
        }

        public void RegisterType<TFrom, TTo>(params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom
        {
            _unityContainer.RegisterType<TFrom, TTo>(injectionMembers.Select(member => member._backing).ToArray());
        }

        public void RegisterType<TFrom, TTo>(UnityLifetimeManagerAdapter lifetimeManager, params UnityInjectionMemberAdapter[] injectionMembers)
            where TTo : TFrom
        {
            // A null lifetimeManager throws NullReferenceException here. The cast throws
            // InvalidCastException if the backing manager does not implement ITypeLifetimeManager.
            _unityContainer.RegisterType<TFrom, TTo>((ITypeLifetimeManager)lifetimeManager._backing, injectionMembers.Select(member => member._backing).ToArray());
        }

        public void RegisterType<TFrom, TTo>(string name, UnityLifetimeManagerAdapter lifetimeManager, params UnityInjectionMemberAdapter[] injectionMembers)
            where TTo : TFrom
        {
            _unityContainer.RegisterType<TFrom, TTo>(name, (ITypeLifetimeManager)lifetimeManager._backing, injectionMembers.Select(member => member._backing).ToArray());
        }

        public T Resolve<T>()
        {
            // An empty override array means resolution uses only what was registered.
            return _unityContainer.Resolve<T>(new ResolverOverride[] { });
        }

        public object Resolve(Type t)
        {
            return _unityContainer.Resolve(t, new ResolverOverride[] { });
        }

        public T Resolve<T>(string name)
        {
            return _unityContainer.Resolve<T>(name, new ResolverOverride[] { });
        }

        public object Resolve(Type t, string name)
        {
            // The cast to IUnityContainer selects the interface's Resolve(Type, string,
            // ResolverOverride[]) method.
            return ((IUnityContainer)_unityContainer).Resolve(t, name, new ResolverOverride[] { });
        }

        public IEnumerable<object> ResolveAll(Type t)
        {
            return _unityContainer.ResolveAll(t, new ResolverOverride[] { });
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released. Only the explicit Dispose path disposes
            // the container.
            if (!disposing) return;
            if (_unityContainer == null) return; // null check
            _unityContainer.Dispose();
        }
    }
}
