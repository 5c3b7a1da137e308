/*
 * Evaluates a two-leg put/call quote as one LegEuropeanSynthetic. The composite leg carries the
 * pricing, and the toolbox turns each trading-interest price into an implied repo from that leg's
 * premium, rates, discount factors, dividend and forward. The put and the call legs each get only
 * their own fair-value premium.
 */
using System.Xml;

namespace QuoteEvaluation
{
	public class QuoteEuropeanSynthetic : Quote
	{
		private LegEuropeanSynthetic leg;
		private LegOptionVanilla leg1_P;
		private LegOptionVanilla leg2_C;

		internal QuoteEuropeanSynthetic (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			)
			: base(
				info,
				underlying,
				reference,
				tradingInterests,
				legs,
				xmlDocumentQuoteEvaluationReply
				)
		{
			// IsEuropeanSynthetic accepts the put and the call in either order.
			int putIndex = legs[0].DerivativeTypePricerCode == "P" ? 0 : 1;
			leg1_P = (LegOptionVanilla) legs[putIndex];
			leg2_C = (LegOptionVanilla) legs[1 - putIndex];
			// The synthetic takes its multiplier, expiry and strike from the put leg; the call
			// leg has the opposite multiplier.
			leg = new LegEuropeanSynthetic(
				"",
				leg1_P.Multiplier,
				leg1_P.ExpiryDate,
				leg1_P.Strike,
				"",
				"",
				"",
				"",
				leg1_P.CloneThisLegXmlNodeAsLeg0XmlNode(),
				reference,
				underlying
				);
		}

		public override void EvaluationReply (FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			// The composite leg is priced and written first. Each option leg's greeks are then
			// replaced by a fair-value-only set built from the toolbox premium, trimmed, and
			// appended.
			leg.ComputeGreeks(financialToolBox);
			leg.AppendGreeksAsLegItemXmlNodes();
			string headerOfTheFairValueGreek = financialToolBox.GetHeaderOfTheFairValueGreek();
			GreeksOptionVanilla greeks = financialToolBox.GreeksOfOptionVanilla(leg1_P.DerivativeClassPricerCode, leg1_P.DerivativeTypePricerCode, leg1_P.ExpiryDate, leg1_P.Strike, reference, underlying);
			GreeksReturned legGreeks = new GreeksReturned(headerOfTheFairValueGreek);
			legGreeks.SetFairValue(greeks.Premium);
			leg1_P.greeks = legGreeks;
			leg1_P.RemoveUnnecessaryLegItemsNamed();
			leg1_P.AppendGreeksAsLegItemXmlNodes();
			greeks = financialToolBox.GreeksOfOptionVanilla(leg2_C.DerivativeClassPricerCode, leg2_C.DerivativeTypePricerCode, leg2_C.ExpiryDate, leg2_C.Strike, reference, underlying);
			legGreeks = new GreeksReturned(headerOfTheFairValueGreek);
			legGreeks.SetFairValue(greeks.Premium);
			leg2_C.greeks = legGreeks;
			leg2_C.RemoveUnnecessaryLegItemsNamed();
			leg2_C.AppendGreeksAsLegItemXmlNodes();
			evaluateTradingInterests(financialToolBox);
			// The fair-value repo is written with two decimals, unlike the four used by the basis
			// and jelly-roll quotes.
			appendTradingFairValueInterestFairValue(
				leg.Repo,
				"0.00"
				);
			cleanXmlDocumentQuoteEvaluationReply();
		}

		protected override Items evaluateTradingInterest (FinancialToolBox financialToolBox, double europeanSyntheticMarketPrice)
		{
			// Every pricing input comes from the composite leg; only the market price changes from
			// one trading interest to the next.
			return financialToolBox.ImpliedRepoOfEuropeanSyntheticMarketPremium(leg.Multiplier, leg.Strike, leg.Premium, leg.Repo, leg.Rate, leg.DayCount, leg.DiscountFactorRepo, leg.DiscountFactorRate, leg.Dividend, leg.Forward, europeanSyntheticMarketPrice);
		}

		protected override void cleanXmlDocumentQuoteEvaluationReply ()
		{}
	}
}
