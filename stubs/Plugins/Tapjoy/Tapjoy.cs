// Stand-in for the Tapjoy SDK: no network; asking for the currency balance does nothing.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void GetCurrencyBalance() { }
	}
}
