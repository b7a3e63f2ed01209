/*
 * An empty reward type that package popup reward lists hold.
 */
namespace creatures.Response
{
	public class EventReward
	{
	}
}
