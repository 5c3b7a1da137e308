/*
 * Prices quotes for SX5E and an unknown underlying through PricingRequest, and checks the figures
 * in the reply. Expected values are recomputed here from the curve and carry, or worked out
 * separately. xUnit creates a new instance for each test, so each test prices against a freshly
 * loaded data set. The cases cover delta-one products and their spreads, vanilla options and
 * combinations, variance swaps, parameterized binaries, synthetics and jelly rolls, error replies
 * and the refresh commands.
 */
using System;
using System.Xml;
using Xunit;
using static GarlaLin.Tests.Pricing.PricingRequest;

namespace GarlaLin.Tests.Pricing
{
    // SX5E in CustomFieldsDataSet.xml: spot 4000, volatility 20, repo 0.5, dividend 3; the curve
    // discounts at 1.000111... a day.
    public class PricingTests
    {
        private readonly PricingRequest request = new PricingRequest();

        /// <summary>
        /// Compounds the daily factor over the day count. For 365 days that is e^-0.040553 ≈
        /// 0.96026, the 4.05533 % rate used in the option comments.
        /// </summary>
        private static double DiscountFactor(int days) => Math.Pow(1.0001111111111111, -days);
        /// <summary>
        /// Spot carried at the curve rate, less repo plus dividend (3.5 % by default). For 365
        /// days: 4000 × e^-0.035 / 0.96026 ≈ 4022.3.
        /// </summary>
        private static double Forward(int days, double repoAndDividend = 3.5) => 4000 * Math.Exp(-repoAndDividend / 100 * days / 365) / DiscountFactor(days);
        /// <summary>
        /// A European leg of class "E" with the given type and strike; every other item comes from
        /// the data set.
        /// </summary>
        private static string Option(string type, double multiplier, int days, double strike) => Leg("E", type, multiplier, Date(days), "Strike", Text(strike));
        /// <summary>
        /// A binary call of class "B" carrying its own spot, volatility, rate and payout. It is
        /// priced from these items, not from the SX5E data, over one year.
        /// </summary>
        private static string Binary(double multiplier, double strike) =>
            Leg("B", "C", multiplier, Date(365), "Spot", "100", "Strike", Text(strike), "Volatility", "20", "Rate", "4", "Payout", "10");

        [Fact]
        public void FutureIsPricedFromTheReferenceFutureAndImpliesARepo()
        {
            // The future is priced at the reference future, 4100. The cash spot is backed out
            // through the model forward: 4100 / 4022.3 × 4000 ≈ 4077.3. A traded price of 4120
            // implies a repo of 0.5 − 100 ln(4120 / 4100) ≈ 0.013 %.
            XmlDocument reply = request.Price("SX5E", Future(Date(365), 4100), Leg("D", "F", 1, Date(365)), 4120);
            Assert.Equal(4100, Leg0(reply, "Price"), 0.005);
            Assert.Equal(4100 / Forward(365) * 4000, Value(reply, "//ReferenceItem[@Name='ComputedOrRetrievedCashSpot']/@Value"), 0.005);
            Assert.Equal(0.5 - 100 * Math.Log(4120 / 4100d), Implied(reply, "TI0"), 0.00005);
        }

        [Fact]
        public void ForwardCarriesTheCashSpotAndImpliesARepo()
        {
            // The traded price is the forward at a carry of 4 % instead of 3.5 %, so the implied
            // repo is 1 %, 0.5 above the data set.
            XmlDocument reply = request.Price("SX5E", Cash(4000), Leg("D", "W", 1, Date(365)), Forward(365, 4));
            Assert.Equal(Forward(365), Leg0(reply, "Price"), 0.005);
            Assert.Equal(1, Implied(reply, "TI0"), 0.00005);
        }

        [Fact]
        public void BasisIsTheDataSetMarketBasis()
        {
            // The basis for 2030-12-20 comes from the data set as −250, whatever the reference
            // future. That price implies exactly the leg's repo, and the higher basis of −200
            // implies a lower repo.
            XmlDocument reply = request.Price("SX5E", Future("2030-12-20", 3800), Leg("D", "B", 1, "2030-12-20"), -250, -200);
            Assert.Equal(-250, Leg0(reply, "Price"));
            Assert.Equal(Leg0(reply, "Repo"), Implied(reply, "TI0"), 0.00005);
            Assert.True(Implied(reply, "TI1") < Leg0(reply, "Repo"));
        }

        [Fact]
        public void VanillaOptionIsPricedByBlackScholesAndImpliesAVolatility()
        {
            // Worked out apart: call, spot and strike 4000, one year, rate 4.05533 %, repo 0.5 %,
            // dividend 3 %: 317.6246 at a volatility of 20 %, 393.9450 at 25 %.
            XmlDocument reply = request.Price("SX5E", Cash(4000), Option("C", 1, 365, 4000), 393.9450151834478);
            // The premium is reported rounded to two decimals, and IParameterOfFV is the data-set
            // volatility behind the fair value.
            Assert.Equal(317.62, Leg0(reply, "Premium"));
            Assert.Equal(25, Implied(reply, "TI0"));
            Assert.Equal(20, Implied(reply, "IParameterOfFV"));
        }

        [Fact]
        public void VarianceSwapLevelIsTheTotalVarianceAndImpliesAVolatility()
        {
            // The level is quoted in variance: 400 is 20², and a price of 625, which is 25²,
            // implies 25.
            XmlDocument reply = request.Price("SX5E", Cash(4000), Leg("V", "V", 1, Date(365)), 625);
            Assert.Equal(400, Leg0(reply, "FairValue"));
            Assert.Equal(25, Implied(reply, "TI0"));
        }

        [Fact]
        public void ParameterizedBinaryIsPricedFromItsParametersAndImpliesAVolatility()
        {
            // Worked out apart: 10 e^-0.04 N(0.1) = 5.186609; at a volatility of 30 %, 4.740067.
            XmlDocument reply = request.Price("SX5E", Cash(4000), Binary(1, 100), 4.740066898222982);
            // The price is reported rounded to four decimals.
            Assert.Equal(5.1866, Leg0(reply, "Price"));
            Assert.Equal(30, Implied(reply, "TI0"));
        }

        [Fact]
        public void DeltaOneSpreadImpliesTheRepoBetweenItsExpiries()
        {
            // Short the one-year and long the two-year future, so the price is F(730) − F(365).
            // The extra 10 on the traded price is carried by the far forward when the repo is
            // implied.
            double spread = Forward(730) - Forward(365);
            XmlDocument reply = request.Price("SX5E", Cash(4000), Leg("D", "F", -1, Date(365)) + Leg("D", "F", 1, Date(730)), spread + 10);
            Assert.Equal(spread, Leg0(reply, "Price"), 0.005);
            Assert.Equal(0.5, Leg0(reply, "Repo"));
            Assert.Equal(0.5 - 100 * Math.Log((Forward(730) + 10) / Forward(730)), Implied(reply, "TI0"), 0.00005);
        }

        [Fact]
        public void ForwardAndBasisSpreadsAreTheDifferenceOfTheirLegs()
        {
            // No prices are given here, so there are no trading interests and only the legs are
            // priced.
            XmlDocument reply = request.Price("SX5E", Cash(4000), Leg("D", "W", -1, Date(90)) + Leg("D", "W", 1, Date(270)));
            Assert.Equal(Forward(270) - Forward(90), Leg0(reply, "Price"), 0.005);
            reply = request.Price("SX5E", Cash(4000), Leg("D", "B", -1, Date(90)) + Leg("D", "B", 1, "2030-12-20"));
            // The far leg takes the data-set basis of −250. The near leg's basis is its forward
            // minus spot, F(90) − 4000.
            Assert.Equal(-250 - (Forward(90) - 4000), Leg0(reply, "Price"), 0.005);
        }

        [Fact]
        public void VanillaCombinationSumsItsLegsAndImpliesOneVolatility()
        {
            // Worked out apart: the 4000-4400 call spread is worth 145.1003 at 20 %, 147.5448 at 25 %.
            string legs = Option("C", 1, 365, 4000) + Option("C", -1, 365, 4400);
            // The fair value is rounded to two decimals and priced at the data-set volatility of
            // 20, while the traded price implies 25 for both legs together.
            XmlDocument reply = request.Price("SX5E", Cash(4000), legs, 147.54479409664546);
            Assert.Equal(145.10, Leg0(reply, "FairValue"));
            Assert.Equal(20, Leg0(reply, "Volatility"));
            Assert.Equal(25, Implied(reply, "TI0"));
            // Priced in percent of the spot.
            reply = request.Price("SX5E", Cash(4000), legs.Replace("\"IsPriceInPercent\" Value=\"False\"", "\"IsPriceInPercent\" Value=\"True\""), 147.54479409664546 / 40);
            Assert.Equal(20, Leg0(reply, "Volatility"));
            Assert.Equal(20, Implied(reply, "IParameterOfFV"));
            Assert.Equal(25, Implied(reply, "TI0"));
        }

        [Fact]
        public void VarianceSwapSpreadImpliesTheForwardVolatility()
        {
            // Short the one-year and long the two-year swap. The fair value is 400, and a price of
            // 900, which is 30², implies a forward volatility of 30.
            XmlDocument reply = request.Price("SX5E", Cash(4000), Leg("V", "V", -1, Date(365)) + Leg("V", "V", 1, Date(730)), 900);
            Assert.Equal(400, Leg0(reply, "FairValue"));
            Assert.Equal(30, Implied(reply, "TI0"));
        }

        [Fact]
        public void ParameterizedCombinationImpliesOneVolatility()
        {
            // Worked out apart: the 100-110 binary call spread is worth 1.194262 at 30 %.
            XmlDocument reply = request.Price("SX5E", Cash(4000), Binary(1, 100) + Binary(-1, 110), 1.1942617645696685);
            Assert.Equal(30, Implied(reply, "TI0"));
        }

        [Fact]
        public void EuropeanSyntheticIsPricedByParityWhicheverLegComesFirst()
        {
            // A short call and long put at the same strike make a short forward, worth DF × (K −
            // F) ≈ 0.96026 × (4000 − 4022.3) ≈ −21.4. That fair price implies the data-set repo of
            // 0.5.
            double premium = DiscountFactor(365) * (4000 - Forward(365));
            XmlDocument reply = request.Price("SX5E", Cash(4000), Option("C", -1, 365, 4000) + Option("P", 1, 365, 4000), premium);
            Assert.Equal(premium, Leg0(reply, "FairValue"), 0.005);
            Assert.Equal(0.5, Implied(reply, "TI0"), 0.00005);
        }

        [Fact]
        public void JellyRollImpliesTheRepoBetweenItsExpiries()
        {
            // Two rolls, the first synthetic bought: priced, as the market prices it, for one roll.
            double roll = DiscountFactor(730) * (Forward(730) - 4000) - DiscountFactor(365) * (Forward(365) - 4000);
            string legs = Option("P", -2, 365, 4000) + Option("C", 2, 365, 4000) + Option("P", 2, 730, 4000) + Option("C", -2, 730, 4000);
            // TI0 is 5 above the roll. TI1 is the roll at its two-decimal fair value, so it
            // implies back the 0.5 repo within rounding.
            XmlDocument reply = request.Price("SX5E", Cash(4000), legs, roll + 5, Math.Round(roll, 2));
            Assert.Equal(roll, Leg0(reply, "Premium"), 0.005);
            Assert.Equal(Math.Round(roll, 2), Leg0(reply, "FairValue"));
            // The extra 5 is undiscounted at two years and taken as a fraction of the far forward,
            // which gives the shift in repo.
            Assert.Equal(0.5 - 100 * Math.Log(1 + 5 / DiscountFactor(730) / Forward(730)), Implied(reply, "TI0"), 0.00005);
            Assert.Equal(0.5, Implied(reply, "TI1"), 0.005);
            // A put and a call of other strikes on one expiry make no synthetic, so no jelly roll.
            request.Price("SX5E", Cash(4000), Option("P", -2, 365, 4000) + Option("C", 2, 365, 4100) + Option("P", 2, 730, 4100) + Option("C", -2, 730, 4000), 10);
            Assert.IsType<QuoteEvaluation.QuoteCombinationOptionVanilla>(request.Quote);
        }

        [Fact]
        public void MixedLegsGiveAnErrorReply()
        {
            // A future leg mixed with an option leg matches no quote kind, so the reply carries an
            // error message instead of figures.
            XmlDocument reply = request.Price("SX5E", Cash(4000), Leg("D", "F", 1, Date(365)) + Option("C", 1, 365, 4000), 100);
            Assert.Contains("neither a mono-leg Quote", reply.SelectSingleNode("/XML/ErrorMessage").InnerText);
        }

        [Fact]
        public void NaNSpotTakesTheDataSetSpotElseGivesAnErrorReply()
        {
            // A NaN cash spot is replaced by the data-set spot of 4000, which then feeds the
            // forward as usual.
            XmlDocument reply = request.Price("SX5E", Cash(double.NaN), Leg("D", "F", 1, Date(365)), 4000);
            Assert.Equal(4000, Value(reply, "//ReferenceItem[@Name='ComputedOrRetrievedCashSpot']/@Value"));
            Assert.Equal(Forward(365), Leg0(reply, "Price"), 0.005);
            // XYZ has no spot in the data set to fall back on, so the same NaN spot gives an error
            // reply.
            reply = request.Price("XYZ", Cash(double.NaN), Leg("D", "F", 1, Date(365)), 4000);
            Assert.Contains("no Reference cash spot", reply.SelectSingleNode("/XML/ErrorMessage").InnerText);
        }

        [Fact]
        public void RefreshCommandReloadsTheDataSet()
        {
            Assert.Equal(new[] { "RefreshCurrencyCurve", "ReloadDataSet" }, request.ToolBox.GetRefreshPricingCommandList());
            // Raising the volatility row to 30 takes effect on the next price (900 = 30²) without
            // any refresh. ReloadDataSet then brings back the file's 20, which is why the last
            // price shows 400 again.
            request.DataSet.Tables["UnderlyingExtension"].Rows.Find("SX5E")["Volatility"] = 30d;
            Assert.Equal(900, Leg0(request.Price("SX5E", Cash(4000), Leg("V", "V", 1, Date(365))), "FairValue"));
            request.ToolBox.Refresh(request.Quote, "ReloadDataSet");
            request.ToolBox.Refresh(request.Quote, "RefreshCurrencyCurve");
            Assert.Equal(400, Leg0(request.Price("SX5E", Cash(4000), Leg("V", "V", 1, Date(365))), "FairValue"));
            // Only the two listed command names are handled; any other command throws
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => request.ToolBox.Refresh(request.Quote, "Other"));
        }
    }
}
