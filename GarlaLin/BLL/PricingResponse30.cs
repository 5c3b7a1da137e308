/*
 * Declares an internal class that has no members.
 */
namespace GarlaLin.BLL
{
    internal class PricingResponse30
    {

    }
}
