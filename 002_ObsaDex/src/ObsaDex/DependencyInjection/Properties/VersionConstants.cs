/*
 * Holds compile-time string constants naming a company, a product and a version.
 */
namespace ObsaDex.DependencyInjection.Properties
{
	class VersionConstants
	{
		public const string CompanyName = "ObsaDex Corporation";
		public const string ProductName = "ObsaDex.DependencyInjection";
		public const string CurrentVersion = "4.0.0.11338";
	}
}
