/*
 * Lists the outcomes of a Hermes response; Success is the first member and therefore the enum's
 * default value.
 */
namespace WelroRo.Remote.Internal
{
	public enum HermesResponseCase
	{
		Success,
		Fail,
		Timeout,
		NoInventory
	}
}
