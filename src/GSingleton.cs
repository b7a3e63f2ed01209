/*
 * Makes one T on the first read of instance and returns that same one afterwards.
 */
namespace Creatures
{
	public class GSingleton< T> where T : class, new()
	{
		private static T _instance = null;

		public static T instance
		{
			get
			{
				if( _instance == null )
				{
					_instance = new T();
				}
				return _instance;
			}
		}
	}
}
