/*
 * The colony's security alert levels: none, yellow and red.
 */
namespace Planetbase
{
	public enum AlertState
	{
		NoAlert,
		YellowAlert,
		RedAlert
	}
}
