/*
 * Lists the three environment kinds the code distinguishes: Prod, UAT and Develop.
 */
namespace UtilitiesNative.Environment
{
	public enum EnvironmentType
	{
		Prod,
		UAT,
		Develop,
	}
}
