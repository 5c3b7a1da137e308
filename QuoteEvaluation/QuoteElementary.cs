/*
 * Common single-leg evaluation: after the base settles the reference spot, the leg computes its
 * greeks and writes them as leg items. Clean-up trims those items, then calls
 * CloneThisLegXmlNodeAsLeg0XmlNode on the leg.
 */
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Quote with exactly one leg; elementaryLeg is that leg and carries the pricing.
	/// </summary>
	public abstract class QuoteElementary : Quote
	{
		protected Leg elementaryLeg;

		internal QuoteElementary (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) : base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
			elementaryLeg = legs[0];
		}

		public override void EvaluationReply(FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			elementaryLeg.ComputeGreeks(financialToolBox);
			elementaryLeg.AppendGreeksAsLegItemXmlNodes();
		}

		protected override void cleanXmlDocumentQuoteEvaluationReply ()
		{
			elementaryLeg.RemoveUnnecessaryLegItemsNamed();
			elementaryLeg.CloneThisLegXmlNodeAsLeg0XmlNode();
		}
	}
}
