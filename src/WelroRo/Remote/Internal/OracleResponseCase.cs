/*
 * Lists the outcomes of an Oracle response; Fail is the first member and therefore the enum's
 * default value.
 */
namespace WelroRo.Remote.Internal
{
	public enum OracleResponseCase
	{
		Fail,
		Success,
		Timeout
	}
}
