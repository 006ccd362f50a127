/*
 * Adapts Unity's container-controlled lifetime manager to the adapter base type.
 */
using Unity.Lifetime;

namespace ObsaDex.DependencyInjection
{
    public class UnityContainerControlledLifetimeManagerAdapter : UnityLifetimeManagerAdapter
    {
        public UnityContainerControlledLifetimeManagerAdapter()
        {
            // Each adapter gets its own backing manager instance.
            _backing = new ContainerControlledLifetimeManager();
        }

    }
}
