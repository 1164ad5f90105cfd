/*
 * An empty internal class whose only member is a constructor that does nothing.
 */
namespace flash
{
	class attr
	{
		public attr ()
		{
		}
	}
}
