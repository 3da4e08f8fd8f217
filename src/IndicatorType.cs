/*
 * Kinds of indicator; progress is the only one.
 */
namespace Planetbase
{
	public enum IndicatorType
	{
		Progress
	}
}
