/*
 * Builds Unity injection members for registrations. Each adapter creates one InjectionMember in
 * its constructor and stores it in the inherited _backing. UnityContainerAdapter later unwraps it
 * in RegisterType.
 */
using Unity.Injection;
using Unity.Lifetime;
using Unity.Registration;

namespace ObsaDex.DependencyInjection
{
    public class UnityInjectionPropertyAdapter : UnityInjectionMemberAdapter
    {
        public UnityInjectionPropertyAdapter(string propertyName, object propertyValue)
        {
            _backing = new InjectionProperty(propertyName, propertyValue);
        }
    }

    public class UnityInjectionConstructorAdapter : UnityInjectionMemberAdapter
    {
        public UnityInjectionConstructorAdapter(params object[] paramValues)
        {
            // The params array is handed to InjectionConstructor as given. Calling with no
            // arguments passes an empty array.
            _backing = new InjectionConstructor(paramValues);
        }
    }

    public class UnityInjectionMethodAdapter : UnityInjectionMemberAdapter
    {
        public UnityInjectionMethodAdapter(string methodName, params object[] methodParameters)
        {
            // The method is named by string, and its argument values are passed through unchanged.
            _backing = new InjectionMethod(methodName, methodParameters);
        }
    }
}
