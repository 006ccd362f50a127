/*
 * Wraps Unity lifetime managers so they can be passed to UnityContainerAdapter registrations. Each
 * concrete class creates one Unity manager in its constructor and stores it in _backing, which the
 * container adapter reads. Classes built on SynchronizedLifetimeManager derive from the disposable
 * base instead. That base also keeps the manager in _disposableBacking so it can dispose it.
 */
using System;
using Unity.Lifetime;

namespace ObsaDex.DependencyInjection
{
    public abstract class UnityLifetimeManagerAdapter
    {
        protected UnityLifetimeManagerAdapter() { }
        internal LifetimeManager _backing;
    }

    public abstract class UnitySynchronizedLifetimeManagerAdapter : UnityLifetimeManagerAdapter, IDisposable
    {
        /// <summary>
        /// Subclass constructors set this to the same object as _backing, so the manager registered
        /// with the container is the one Dispose releases.
        /// </summary>
        internal SynchronizedLifetimeManager _disposableBacking;
        private bool _disposed = false;

        /// <summary>
        /// The _disposed flag means the backing manager is disposed at most once, and only through
        /// Dispose: the finalizer leaves it to the container that still holds it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposableBacking.Dispose();
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Once Dispose has run, suppressing finalization means the finalizer never calls
            // Dispose(false) for this object.
            GC.SuppressFinalize(this);
        }

        ~UnitySynchronizedLifetimeManagerAdapter()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Derives from the plain base, so this adapter is not IDisposable and keeps only _backing.
    /// </summary>
    public class UnityTransientLifetimeManagerAdapter : UnityLifetimeManagerAdapter
    {
        public UnityTransientLifetimeManagerAdapter()
        {
            _backing = new TransientLifetimeManager();
        }
    }

    public class UnityContainerControlledTransientManager : UnityLifetimeManagerAdapter
    {
        public UnityContainerControlledTransientManager()
        {
            _backing = new ContainerControlledTransientManager();
        }
    }

    public class UnityContainerControlledLifetimeManager : UnitySynchronizedLifetimeManagerAdapter
    {
        public UnityContainerControlledLifetimeManager()
        {
            _disposableBacking = new ContainerControlledLifetimeManager();
            // Create first, then alias. Both fields must point to the same instance, or disposing
            // would release a manager the container never received.
            _backing = _disposableBacking;
        }
    }

    public class UnityHierarchicalLifetimeManagerAdapter : UnitySynchronizedLifetimeManagerAdapter
    {
        public UnityHierarchicalLifetimeManagerAdapter()
        {
            _disposableBacking = new HierarchicalLifetimeManager();
            _backing = _disposableBacking;
        }
    }

    public class UnityPerResolveLifetimeManagerAdapter : UnityLifetimeManagerAdapter
    {
        public UnityPerResolveLifetimeManagerAdapter()
        {
            // Not a SynchronizedLifetimeManager subclass here, so it uses the plain base with no
            // Dispose.
            _backing = new PerResolveLifetimeManager();
        }
    }

    public class UnitySingletonLifetimeManager : UnitySynchronizedLifetimeManagerAdapter
    {
        public UnitySingletonLifetimeManager()
        {
            _disposableBacking = new SingletonLifetimeManager();
            _backing = _disposableBacking;
        }
    }

    public class UnityExternallyControlledLifetimeManagerAdapter : UnityLifetimeManagerAdapter
    {
        public UnityExternallyControlledLifetimeManagerAdapter()
        {
            _backing = new ExternallyControlledLifetimeManager();
        }
    }

    public class UnityPerThreadLifetimeManagerAdapter : UnityLifetimeManagerAdapter
    {
        public UnityPerThreadLifetimeManagerAdapter()
        {
            _backing = new PerThreadLifetimeManager();
        }
    }
}
