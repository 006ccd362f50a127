/*
 * Exercises UnityContainerAdapter through registering instances, type mappings, lifetimes and
 * injection members, then resolving. Each test builds its own container and disposes it, so no
 * registrations carry over between tests. Service exposes which constructor ran, its injected
 * property and method, and a count of Dispose calls, so the tests can observe the effects. The
 * assertions show that a registration is keyed by its static type and name, and that disposal
 * reaches held objects exactly once. They also show that null arguments throw before anything is
 * registered.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ObsaDex.DependencyInjection;
using Unity;
using Xunit;

namespace ObsaDex.Tests
{
    /// <summary>
    /// Registers and resolves through UnityContainerAdapter as a caller does.
    /// </summary>
    public class UnityContainerAdapterTests
    {
        public interface IService { }

        public class OtherService : IService { }

        /// <summary>
        /// Name shows which constructor ran: "default" from the parameterless one, or the name
        /// joined with the size, as in "built" plus 2 giving "built2".
        /// </summary>
        public class Service : IService, IDisposable
        {
            public Service() { Name = "default"; }
            public Service(string name, int size) { Name = name + size; }
            public string Name { get; }
            public string Label { get; set; }
            public int Configured { get; private set; }
            public int Disposals { get; private set; }
            public void Configure(int value) { Configured = value; }
            public void Dispose() { Disposals++; }
        }

        [Fact]
        public void InstancesResolveUnderTheirStaticType()
        {
            using var container = new UnityContainerAdapter();
            var service = new Service();
            container.RegisterInstance<IService>(service);
            // The same object is registered under object here, so it is found only by object and
            // "named", not by IService and "named".
            container.RegisterInstance<object>(service, "named");
            Assert.Same(service, container.Resolve<IService>());
            Assert.Same(service, container.Resolve(typeof(IService)));
            Assert.Same(service, container.Resolve<object>("named"));
            Assert.Same(service, container.Resolve(typeof(object), "named"));
            Assert.Throws<ResolutionFailedException>(() => container.Resolve<IService>("named"));
        }

        [Fact]
        public void TypeMappingsResolveToTheirTargets()
        {
            using var container = new UnityContainerAdapter();
            container.RegisterType<IService, Service>();
            container.RegisterType<IService, Service>("a");
            container.RegisterType<IService, OtherService>("b");
            Assert.IsType<Service>(container.Resolve<IService>());
            Assert.IsType<OtherService>(container.Resolve(typeof(IService), "b"));
            // Only the named mappings "a" and "b" come back; the unnamed one is left out. Sorting
            // makes the check independent of return order.
            Assert.Equal(new[] { "OtherService", "Service" }, container.ResolveAll(typeof(IService)).Select(o => o.GetType().Name).OrderBy(n => n));
            Assert.Throws<ResolutionFailedException>(() => container.Resolve<IService>("missing"));
            // Resolving an interface with no registration throws rather than returning null.
            Assert.Throws<ResolutionFailedException>(() => container.Resolve(typeof(IComparable)));
        }

        /// <summary>
        /// Each row pairs a lifetime type with whether two resolves return the same object. The
        /// cast below only succeeds if every listed type is a UnityLifetimeManagerAdapter with a
        /// parameterless constructor.
        /// </summary>
        [Theory]
        [InlineData(typeof(UnityTransientLifetimeManagerAdapter), false)]
        [InlineData(typeof(UnityContainerControlledLifetimeManagerAdapter), true)]
        [InlineData(typeof(UnityContainerControlledLifetimeManager), true)]
        [InlineData(typeof(UnityHierarchicalLifetimeManagerAdapter), true)]
        [InlineData(typeof(UnityPerResolveLifetimeManagerAdapter), false)]
        [InlineData(typeof(UnitySingletonLifetimeManager), true)]
        [InlineData(typeof(UnityExternallyControlledLifetimeManagerAdapter), true)]
        [InlineData(typeof(UnityPerThreadLifetimeManagerAdapter), true)]
        [InlineData(typeof(UnityContainerControlledTransientManager), false)]
        public void LifetimeAdaptersShareOrRenewAsTheirManager(Type adapterType, bool shared)
        {
            using var container = new UnityContainerAdapter();
            container.RegisterType<IService, Service>((UnityLifetimeManagerAdapter)Activator.CreateInstance(adapterType));
            // Each registration is given its own manager instance.
            container.RegisterType<IService, Service>("named", (UnityLifetimeManagerAdapter)Activator.CreateInstance(adapterType));
            Assert.Equal(shared, ReferenceEquals(container.Resolve<IService>(), container.Resolve<IService>()));
            Assert.Equal(shared, ReferenceEquals(container.Resolve<IService>("named"), container.Resolve<IService>("named")));
        }

        [Fact]
        public void InjectionMembersShapeTheResolvedObject()
        {
            using var container = new UnityContainerAdapter();
            // The two arguments pick Service(string, int).
            container.RegisterType<IService, Service>("constructor", new UnityInjectionConstructorAdapter("built", 2));
            // An empty constructor adapter selects the parameterless constructor; the property and
            // method adapters are then applied to the built object.
            container.RegisterType<IService, Service>("members", new UnityInjectionConstructorAdapter(),
                new UnityInjectionPropertyAdapter("Label", "set"), new UnityInjectionMethodAdapter("Configure", 7));
            Assert.Equal("built2", ((Service)container.Resolve<IService>("constructor")).Name);
            var members = (Service)container.Resolve<IService>("members");
            Assert.Equal("default", members.Name);
            Assert.Equal("set", members.Label);
            Assert.Equal(7, members.Configured);
        }

        [Fact]
        public void DisposingReleasesHeldObjectsOnce()
        {
            // No using is needed here, because Dispose is called explicitly before Disposals is
            // read.
            var container = new UnityContainerAdapter();
            container.RegisterType<IService, Service>(new UnityContainerControlledLifetimeManagerAdapter());
            var held = (Service)container.Resolve<IService>();
            container.Dispose();
            Assert.Equal(1, held.Disposals);

            using var other = new UnityContainerAdapter();
            var manager = new UnityContainerControlledLifetimeManager();
            other.RegisterType<IService, Service>(manager);
            var managed = (Service)other.Resolve<IService>();
            manager.Dispose();
            // Disposing the manager a second time must not dispose the held object again.
            manager.Dispose();
            Assert.Equal(1, managed.Disposals);

            // An adapter dropped after registering is finalized without disposing what the container still holds.
            using var third = new UnityContainerAdapter();
            // NoInlining stops the test's frame from holding the manager, so the manager is
            // unreachable when GC.Collect runs.
            [MethodImpl(MethodImplOptions.NoInlining)]
            static void RegisterWithDroppedAdapter(UnityContainerAdapter container) =>
                container.RegisterType<IService, Service>(new UnityContainerControlledLifetimeManager());
            RegisterWithDroppedAdapter(third);
            var kept = (Service)third.Resolve<IService>();
            GC.Collect();
            // Waiting for pending finalizers makes sure the manager's finalizer has run before the
            // checks below.
            GC.WaitForPendingFinalizers();
            Assert.Equal(0, kept.Disposals);
            // The container still returns the same held object after collection.
            Assert.Same(kept, third.Resolve<IService>());
        }

        [Fact]
        public void NullLifetimeOrMemberThrowsBeforeRegistering()
        {
            using var container = new UnityContainerAdapter();
            // A null lifetime manager throws NullReferenceException, and so does a null injection
            // member.
            Assert.Throws<NullReferenceException>(() => container.RegisterType<IService, Service>((UnityLifetimeManagerAdapter)null));
            Assert.Throws<NullReferenceException>(() => container.RegisterType<IService, Service>("named", (UnityInjectionMemberAdapter)null));
            // The resolves below fail, which shows that the calls that threw left no registration
            // behind.
            Assert.Throws<ResolutionFailedException>(() => container.Resolve<IService>());
            Assert.Throws<ResolutionFailedException>(() => container.Resolve<IService>("named"));
        }
    }
}
