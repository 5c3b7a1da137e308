/*
 * Evaluates a vanilla-option quote recognised as a jelly roll by pricing one composite
 * LegEuropeanJellyRoll built from the two expiries and strikes. Each trading-interest price is
 * turned into an implied repo between the two expiries, and the individual option legs receive
 * only a fair-value premium each.
 */
using System;
using System.Xml;

namespace QuoteEvaluation
{
	public class QuoteEuropeanJellyRoll : Quote
	{
		private LegEuropeanJellyRoll leg;
		private Leg[] legs;

		internal QuoteEuropeanJellyRoll (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			DateTime expiryDate1,
			double strike1,
			DateTime expiryDate2,
			double strike2,
			double multiplier,
			bool isFirstSyntheticSold,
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
			this.legs = legs;
			// The composite leg gets empty codes and the XML node returned by cloning the first
			// option leg; the multiplier passed in is already absolute.
			leg = new LegEuropeanJellyRoll(
				"",
				multiplier,
				expiryDate1,
				strike1,
				expiryDate2,
				strike2,
				isFirstSyntheticSold,
				"",
				"",
				"",
				"",
				this.legs[0].CloneThisLegXmlNodeAsLeg0XmlNode(),
				reference,
				underlying
				);
		}

		public override void EvaluationReply (FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			// The composite leg is priced before trading interests are evaluated;
			// evaluateTradingInterest reads its premium, day count, forward and discount factors.
			leg.ComputeGreeks(financialToolBox);
			foreach ( LegOptionVanilla optionLeg in legs )
			{
				GreeksOptionVanilla optionGreeks = financialToolBox.GreeksOfOptionVanilla(
					optionLeg.DerivativeClassPricerCode,
					optionLeg.DerivativeTypePricerCode,
					optionLeg.ExpiryDate,
					optionLeg.Strike,
					reference,
					this.Underlying
					);
			   GreeksReturned optionLegGreeks = new GreeksReturned(financialToolBox.GetHeaderOfTheFairValueGreek());
				optionLegGreeks.SetFairValue(optionGreeks.Premium);
				// Each option leg's greeks are replaced by a set holding only its premium as fair
				// value, trimmed before being appended.
				optionLeg.greeks = optionLegGreeks;
				optionLeg.RemoveUnnecessaryLegItemsNamed();
				optionLeg.AppendGreeksAsLegItemXmlNodes();
			}
			this.evaluateTradingInterests(financialToolBox);
			leg.AppendGreeksAsLegItemXmlNodes();
			appendTradingFairValueInterestFairValue(
				leg.Repo1to2,
				"0.0000"
				);
			cleanXmlDocumentQuoteEvaluationReply();
		}

		protected override Items evaluateTradingInterest (
			FinancialToolBox financialToolBox,
			double europeanJellyRollMarketPrice
			)
		{
			return financialToolBox.ImpliedRepoOfEuropeanJellyRollMarketPremium(
				leg.Premium,
				leg.DayCount1to2,
				leg.ForwardSecondSynthetic, 
				leg.DiscountFactorRepoSecondSynthetic,
				leg.DiscountFactorRateSecondSynthetic,
				leg.DiscountFactorRepoFirstSynthetic,
				europeanJellyRollMarketPrice
				);
		}

		/// <summary>
		/// Nothing is left to clean, because each option leg was trimmed before its items were
		/// appended.
		/// </summary>
		protected override void cleanXmlDocumentQuoteEvaluationReply ()
		{}
	}
}
