using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Defines a <see cref="QuoteCombination"/> associated with 2 <see cref="Leg"/>s and the corresponding <see cref="DerivativeClassPricer"/>s.
	/// </summary>
	public class QuoteSpreadVarianceSwap: QuoteCombination 
	{
		internal QuoteSpreadVarianceSwap(QuoteInfo info, Underlying underlying, Reference reference, TradingInterest[] tradingInterests, Leg[] legs, XmlDocument xmlDocumentQuoteEvaluationReply):
			base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
		}

		/// <summary>
		/// Appends the <see cref="Greek"/>s of the legs and evaluates the trading interests.
		/// </summary>
		public override void EvaluationReply(FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			// Leg Greeks are appended before the trading interests are evaluated, and cleaning
			// runs last.
			this.legSumProduct.AppendGreeksAsLegItemXmlNodes();
			this.evaluateTradingInterests(financialToolBox);
			base.cleanXmlDocumentQuoteEvaluationReply();
		}

		/// <summary>
		/// Calls <see cref="FinancialToolBox.ImpliedForwardVolatilityOfVarianceSwapSpread"/>.
		/// </summary>
		protected override Items evaluateTradingInterest(FinancialToolBox financialToolBox, double price)
		{
			// Assumes exactly two variance swap legs at indices 0 and 1; other leg types throw
			// InvalidCastException.
			LegVarianceSwap legVarianceSwap1 = (LegVarianceSwap) this.legs[0];
			LegVarianceSwap legVarianceSwap2 = (LegVarianceSwap) this.legs[1];

			// Only the two expiries and the market spread are passed; no reference or underlying
			// data reaches the toolbox.
			return financialToolBox.ImpliedForwardVolatilityOfVarianceSwapSpread(
					legVarianceSwap1.ExpiryDate, 
					legVarianceSwap2.ExpiryDate,
					price
			);
		}
	}
}
