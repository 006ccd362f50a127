/*
 * Registers an unnamed string instance and two named mappings of IGreeter to Greeter through the
 * IDependencyContainer interface, then resolves each one to show how its lifetime behaves.
 */
using System;
using ObsaDex.DependencyInjection;

/// <summary>
/// Registers an instance and type mappings through IDependencyContainer and resolves them.
/// </summary>
class Program
{
    public interface IGreeter { string Greet(); }

    public class Greeter : IGreeter
    {
        private readonly string _greeting;
        public Greeter(string greeting) { _greeting = greeting; }
        public string Greet() { return _greeting; }
    }

    static void Main()
    {
        using (UnityContainerAdapter adapter = new UnityContainerAdapter())
        {
            IDependencyContainer container = adapter;
            container.RegisterInstance<string>("configured instance");
            // The container-controlled lifetime keeps one Greeter for this name, and the
            // constructor adapter supplies "hello" as its greeting.
            container.RegisterType<IGreeter, Greeter>("shared", new UnityContainerControlledLifetimeManagerAdapter(),
                new UnityInjectionConstructorAdapter("hello"));
            // This mapping passes no constructor value, so the container has to supply Greeter's
            // string parameter itself.
            container.RegisterType<IGreeter, Greeter>("transient", new UnityTransientLifetimeManagerAdapter());

            Console.WriteLine("Instance: " + container.Resolve<string>());
            IGreeter shared = container.Resolve<IGreeter>("shared");
            Console.WriteLine("Shared says: " + shared.Greet());
            Console.WriteLine("Shared gives the same object twice: " + ReferenceEquals(shared, container.Resolve<IGreeter>("shared")));
            IGreeter transient = container.Resolve<IGreeter>("transient");
            Console.WriteLine("Transient says: " + transient.Greet());
            // The negation makes this print True when two resolves return different objects.
            Console.WriteLine("Transient gives a new object: " + !ReferenceEquals(transient, container.Resolve<IGreeter>("transient")));
        }
    }
}
