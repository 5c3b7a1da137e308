/*
 * Finds the single implied volatility that, applied to every vanilla leg, reproduces a combination
 * price. The search starts from the legs' mean volatility, where the combination's premium and
 * vega are computed. It runs Newton steps through combinationPremiumVegaAtVolatilityAverage for
 * each trading interest. It then runs once more for the combination's own fair value, whose
 * implied volatility replaces the Volatility greek in the aggregate.
 */
using System;
using System.Xml;

namespace QuoteEvaluation
{
	public class QuoteCombinationOptionVanilla : QuoteCombination
	{
		private double combinationVolatilityAverage;
		private double combinationPremiumAtVolatilityAverage;
		private double combinationVegaAtVolatilityAverage;

		internal QuoteCombinationOptionVanilla (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) : base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{}

		public override void EvaluationReply (
			FinancialToolBox financialToolBox
			)
		{
			base.EvaluationReply(financialToolBox);
			legSumProduct.AppendNewNamedItem("StrikePercent", Double.NaN, "");
			legSumProduct.AppendGreeksAsLegItemXmlNodes();
			// With no trading interests the starting values stay at zero, so the later fair-value
			// search meets a zero vega and returns empty items.
			if ( this.tradingInterests.Length > 0 )
			{
				combinationVolatilityAverage = 0d;
				double legsCount = 0d;
				foreach ( LegOptionVanilla leg in legs )
				{
					combinationVolatilityAverage += leg.Volatility;
					legsCount += 1d;
				}
				// Plain mean of the leg volatilities, e.g. legs at 0.20 and 0.30 give 0.25.
				combinationVolatilityAverage /= legsCount;
				double[] combinationPremiumVegaAtVolatilityAverage = this.combinationPremiumVegaAtVolatilityAverage(financialToolBox, combinationVolatilityAverage);
				combinationPremiumAtVolatilityAverage = combinationPremiumVegaAtVolatilityAverage[0];
				combinationVegaAtVolatilityAverage = combinationPremiumVegaAtVolatilityAverage[1];
			}
			evaluateTradingInterests(financialToolBox);
			double premium = legSumProduct.greeks.ValueOfTheGreekNamed("FairValue");
			// The fair value is in points; evaluateTradingInterest reads a percent leg's price as
			// a percentage of the cash spot.
			if ( ((LegOptionVanilla) legs[0]).IsPercent )
				premium = premium * 100d / reference.GetCashSpot();
			// A NaN fair value leaves the aggregate's Volatility greek as the legs produced it.
			if ( !System.Double.IsNaN(premium) )
			{
				Items evaluatedTradingInterest = evaluateTradingInterest(financialToolBox, premium);
				if ( evaluatedTradingInterest != null )
				{
					Item impliedParameterItem = evaluatedTradingInterest["ImpliedParameter"];
					if ( impliedParameterItem != null )
					{
						double impliedVolatility = impliedParameterItem.Value;
						// Both the XML item and the in-memory greek are updated, so the value read
						// for appendTradingFairValueInterestFairValue below is the implied one.
						legSumProduct.ModifyValueOfGreekNamed("Volatility", impliedVolatility, "0.0");
						legSumProduct.greeks["Volatility"].Value = impliedVolatility;
					}
				}
			}
		   appendTradingFairValueInterestFairValue(
				legSumProduct.greeks.ValueOfTheGreekNamed("Volatility"),
				"0.0"
				);
		   base.cleanXmlDocumentQuoteEvaluationReply();
		}

		/// <summary>
		/// Sums each leg's premium and vega at one shared volatility, weighted by multiplier.
		/// Example: a call of multiplier 1 (premium 10, vega 2) and a put of multiplier -1 (premium
		/// 4, vega 1.5) give premium 6 and vega 0.5.
		/// </summary>
		private double[] combinationPremiumVegaAtVolatilityAverage (
			FinancialToolBox financialToolBox,
			double volatility
			)
		{
			double combinationPremium = 0d;
			double combinationVega = 0d;
			foreach ( LegOptionVanilla leg in legs )
			{
				double[] premiumVega = financialToolBox.ImpliedPremiumVegaOfOptionVanilla(
					leg.DerivativeClassPricerCode,
					leg.DerivativeTypePricerCode,
					leg.ExpiryDate,
					leg.Strike,
					volatility,
					reference,
					underlying
					);
				combinationPremium += premiumVega[0] * leg.Multiplier;
				combinationVega += premiumVega[1] * leg.Multiplier;
			}
			return new double[] {combinationPremium, combinationVega};
		}

		protected override Items evaluateTradingInterest (
			FinancialToolBox financialToolBox,
			double tradingInterestPrice
			)
		{
			double tradingIntentionPremium;
			// Percent prices are converted to points: 2 with a cash spot of 4000 gives 80.
			if ( ((LegOptionVanilla) legs[0]).IsPercent )
				tradingIntentionPremium = (tradingInterestPrice * reference.GetCashSpot()) / 100d;
			else
				tradingIntentionPremium = tradingInterestPrice;
			double volatility = combinationVolatilityAverage;
			double combinationPremium = combinationPremiumAtVolatilityAverage;
			double combinationVega = combinationVegaAtVolatilityAverage;
			if ( System.Math.Abs(combinationVega) < System.Double.Epsilon ) /* There is no option vanilla */
				return new Items();
			// Newton step on volatility: a target of 80, a premium of 78 and a vega of 4 give an
			// increment of 0.5, which the loop adds at its top.
			double increment = (tradingIntentionPremium - combinationPremium) / combinationVega;
			double absoluteIncrement = System.Math.Abs(increment);
			// Stops once the step falls below the toolbox's accuracy or the iteration cap is
			// reached. Leaving the toolbox's volatility bounds, or hitting a zero vega, ends the
			// search with empty items.
			for ( int iterationIndex = 0; absoluteIncrement >= financialToolBox.GetNewtonInterpolationMethodVolatilityAccuracy() && iterationIndex < financialToolBox.GetNewtonInterpolationMethodIterationCountMaximum(); iterationIndex++ )
			{
				volatility += increment;
				if ( volatility < financialToolBox.GetNewtonInterpolationMethodMinimumVolatility() || volatility > financialToolBox.GetNewtonInterpolationMethodMaximumVolatility() )
					return new Items(); /* implied volatility not found */
				double[] premiumVega = combinationPremiumVegaAtVolatilityAverage(financialToolBox, volatility);
				combinationPremium = premiumVega[0];
				combinationVega = premiumVega[1];
				if ( System.Math.Abs(combinationVega) < System.Double.Epsilon ) /* There is no option vanilla */
					return new Items();
				increment = (tradingIntentionPremium - combinationPremium) / combinationVega;
				absoluteIncrement = System.Math.Abs(increment);
			}
			// The final step only has to be under 0.1, so a search stopped by the iteration cap
			// can still succeed with a step larger than the toolbox accuracy.
			if ( absoluteIncrement < 0.1d ) /* we deem the implied volatility is found */
				return new Items()
				{
					{"ImpliedParameter", volatility, "0.0"}
				};
			else /* implied volatility not found */
				return new Items();
		}
	}
}
