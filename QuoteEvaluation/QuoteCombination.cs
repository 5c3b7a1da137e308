/*
 * Shared evaluation for multi-leg quotes: each leg is priced and written to XML, and a sum product
 * created from the first leg aggregates all legs' greeks. cleanXmlDocumentQuoteEvaluationReply
 * needs legSumProduct, so it must follow EvaluationReply.
 */
using System.Xml;

namespace QuoteEvaluation
{
	public abstract class QuoteCombination : Quote
	{
		protected Leg[] legs;
		private int legsLength;
		internal QuoteLegSumProduct legSumProduct;

		internal QuoteCombination (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) : base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
			this.legs = legs;
			legsLength = legs.Length;
		}

		public override void EvaluationReply (
			FinancialToolBox financialToolBox
			)
		{
			base.EvaluationReply(financialToolBox);
			legSumProduct = legs[0].CreateQuoteLegSumProductBasedOnThisLeg();
			for ( int legIndex = 0; legIndex < legsLength; legIndex++ )
			{
				Leg leg = legs[legIndex];
				leg.ComputeGreeks(financialToolBox);
				leg.AppendGreeksAsLegItemXmlNodes();
				// The first leg's greeks seed the aggregate before InvolveLeg runs, and InvolveLeg
				// then runs for every leg, the first included.
				if ( legIndex == 0 )
					legSumProduct.InitializeGreeks(leg.greeks);
				legSumProduct.InvolveLeg(leg);
			}
		}

		protected override void cleanXmlDocumentQuoteEvaluationReply ()
		{
			foreach ( Leg leg in legs )
				leg.RemoveUnnecessaryLegItemsNamed();
			legSumProduct.RemoveUnnecessaryLegItemsNamed();
		}
	}
}
