// Stand-in for the Facebook SDK: the game has `using Facebook;` and calls nothing in it.
namespace Facebook
{
	public class FB
	{
	}
}
