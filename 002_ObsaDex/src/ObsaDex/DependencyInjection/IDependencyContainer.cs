using System;
using System.Collections.Generic;

namespace ObsaDex.DependencyInjection
{
    /// <summary>
    /// Registers and resolves dependencies; UnityContainerAdapter implements it over Unity.
    /// </summary>
    public interface IDependencyContainer
    {
        /// <summary>Registers an instance under its static type T.</summary>
        void RegisterInstance<T>(T instance);

        /// <summary>Registers an instance under its static type T and a name.</summary>
        void RegisterInstance<T>(T instance, string name);

        /// <summary>Maps TFrom to TTo under a name.</summary>
        void RegisterType<TFrom, TTo>(string name, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom;

        /// <summary>Maps TFrom to TTo.</summary>
        void RegisterType<TFrom, TTo>(params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom;

        /// <summary>Maps TFrom to TTo with a lifetime.</summary>
        void RegisterType<TFrom, TTo>(UnityLifetimeManagerAdapter lifetimeManager, params UnityInjectionMemberAdapter[] injectionMembers)
            where TTo : TFrom;

        /// <summary>Maps TFrom to TTo under a name with a lifetime.</summary>
        void RegisterType<TFrom, TTo>(string name, UnityLifetimeManagerAdapter lifetimeManager, params UnityInjectionMemberAdapter[] injectionMembers)
            where TTo : TFrom;

        /// <summary>Resolves the unnamed registration of T.</summary>
        T Resolve<T>();

        /// <summary>Resolves the unnamed registration of a type.</summary>
        object Resolve(Type t);

        /// <summary>Resolves the named registration of T.</summary>
        T Resolve<T>(string name);

        /// <summary>Resolves the named registration of a type.</summary>
        object Resolve(Type t, string name);

        /// <summary>Resolves every named registration of a type.</summary>
        IEnumerable<object> ResolveAll(Type t);
    }
}
