using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Quote with exactly one leg; i is that leg and carries the pricing.
	/// </summary>
	public abstract class QuoteElementary : Quote
	{
		protected Leg i;

		internal QuoteElementary (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) : base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
			i = legs[0];
		}

		public override void EvaluationReply(FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			i.ComputeGreeks(financialToolBox);
			i.AppendGreeksAsLegItemXmlNodes();
		}

		protected override void cleanXmlDocumentQuoteEvaluationReply ()
		{
			i.RemoveUnnecessaryLegItemsNamed();
			// After cleanup the leg's node is cloned as the Leg0 node.
			i.CloneThisLegXmlNodeAsLeg0XmlNode();
		}
	}
}
