/*
 * Evaluates a single-leg basis quote. After the common reference and leg pricing, each
 * trading-interest price is turned into an implied repo of the future basis, using the leg's
 * price, repo and day count. The leg's own repo is then appended as the fair-value implied
 * parameter with four decimals.
 */
using System.Xml;

namespace QuoteEvaluation
{
	public class QuoteBasis : QuoteElementary
	{
		protected LegBasis leg;

		internal QuoteBasis (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) : base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
			leg = (LegBasis) this.elementaryLeg;
		}

		public override void EvaluationReply (FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			evaluateTradingInterests(financialToolBox);
			appendTradingFairValueInterestFairValue(
				leg.Repo,
				"0.0000"
				);
			base.cleanXmlDocumentQuoteEvaluationReply();
		}

		protected override Items evaluateTradingInterest (
			FinancialToolBox financialToolBox,
			double price
			)
		{
			return financialToolBox.ImpliedRepoOfFutureBasis(leg.Price, leg.Repo, leg.DayCount, price, reference);
		}
	}
}
