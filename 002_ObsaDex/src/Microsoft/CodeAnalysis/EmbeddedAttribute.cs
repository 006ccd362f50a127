/*
 * Declares a sealed attribute type whose only member is a parameterless constructor.
 */
namespace Microsoft.CodeAnalysis
{
	sealed class EmbeddedAttribute : System.Attribute
	{
		public EmbeddedAttribute()
		{
		}
	}
}
