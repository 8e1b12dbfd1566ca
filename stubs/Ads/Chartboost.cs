// Stand-in for the Chartboost plug-in's binding: no ad ever shows.
namespace Chartboost
{
	public static class CBBinding
	{
		public static bool isImpressionVisible()
		{
			return false;
		}
	}
}
