/*
 * Lists three market data caching states with explicit integer values.
 */
namespace Pricing_Bank
{
    public enum MarketDataCaching
    {
        Activated = 0,
        Disactivated = 1,
        NotInitialized = 2,
    }
}
