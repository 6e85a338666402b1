// Stand-in for HOTween: the scripts only import its namespace and call nothing in it.
namespace Holoville.HOTween
{
	public class HOTween { }
}
