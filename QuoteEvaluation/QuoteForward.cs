/*
 * Evaluates a single forward leg. Each trading-interest price, passed with the leg's isPercent
 * flag, becomes an implied repo computed from the leg's price, repo and day count. The leg's repo
 * is then appended as the fair-value implied parameter with two decimals.
 */
using System.Xml;

namespace QuoteEvaluation
{
	public class QuoteForward : QuoteElementary
	{
		protected LegForward leg;

		internal QuoteForward (
			QuoteInfo info ,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) : base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
			leg = (LegForward) this.elementaryLeg;
		}

		public override void EvaluationReply (FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			this.evaluateTradingInterests(financialToolBox);
			appendTradingFairValueInterestFairValue(leg.Repo, "0.00");
			base.cleanXmlDocumentQuoteEvaluationReply();
		}

		protected override Items evaluateTradingInterest (
			FinancialToolBox financialToolBox,
			double forwardMarketPriceInPercentOrNot
			)
		{
			return financialToolBox.ImpliedRepoOfForward(leg.Price, leg.Repo, leg.DayCount, forwardMarketPriceInPercentOrNot, reference, leg.isPercent);
		}
	}
}
