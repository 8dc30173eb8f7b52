/*
 * Base for table cell objects, carrying an optional explanation that starts null.
 */
namespace bridge.db
{
	public class BaseInfo
	{
		public string Explanation = null;
	}
}
