/*
 * Evaluates a single future leg. Each trading-interest price, passed with the leg's isPercent
 * flag, becomes an implied repo computed from the leg's price, repo and day count. The leg's repo
 * is then appended as the fair-value implied parameter with two decimals.
 */
using System.Xml;

namespace QuoteEvaluation
{
	public class QuoteFuture : QuoteElementary
	{
		protected LegFuture leg;

		internal QuoteFuture(
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) : base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
			leg = (LegFuture) this.elementaryLeg;
		}

		public override void EvaluationReply (FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			evaluateTradingInterests(financialToolBox);
			appendTradingFairValueInterestFairValue(leg.Repo, "0.00");
			base.cleanXmlDocumentQuoteEvaluationReply();
		}

		protected override Items evaluateTradingInterest (
			FinancialToolBox financialToolBox,
			double futureMarketPriceInPercentOrNot
			)
		{
			return financialToolBox.ImpliedRepoOfFuture(leg.Price, leg.Repo, leg.DayCount, futureMarketPriceInPercentOrNot, reference, leg.isPercent);
		}
	}
}
