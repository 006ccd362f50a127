/*
 * Defines an attribute, applicable at most once per module and not inherited, that stores the
 * integer version passed to its constructor.
 */
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
	sealed class RefSafetyRulesAttribute : Attribute
	{
		public int Version { get; }

		public RefSafetyRulesAttribute(int version)
        {
			this.Version = version;
        }
	}
}
