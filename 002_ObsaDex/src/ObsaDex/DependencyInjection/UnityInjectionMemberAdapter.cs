/*
 * Base for adapters whose Unity InjectionMember the container adapter unwraps.
 */
using Unity.Injection;

namespace ObsaDex.DependencyInjection
{
    public abstract class UnityInjectionMemberAdapter
    {
        protected UnityInjectionMemberAdapter() { }
        internal InjectionMember _backing;
    }
}
