using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Defines a <see cref="Quote"/> associated with a <see cref="DerivativeTypePricer.VarianceSwap"/> expiring at <see cref="LegVarianceSwap.ExpiryDate"/>.
	/// </summary>
	public class QuoteVarianceSwap: QuoteElementary 
	{
		internal QuoteVarianceSwap(QuoteInfo info, Underlying underlying, Reference reference, TradingInterest[] tradingInterests, Leg[] legs, XmlDocument xmlDocumentQuoteEvaluationReply):
			base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
		}

		public override void EvaluationReply(FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			this.evaluateTradingInterests(financialToolBox);
			base.cleanXmlDocumentQuoteEvaluationReply();
		}

		/// <summary>
		/// Calls <see cref="FinancialToolBox.ImpliedVolatilityOfVarianceSwap"/>.
		/// </summary>
		/// <param name="price">Market price level of the variance swap.</param>
		protected override Items evaluateTradingInterest(FinancialToolBox financialToolBox, double price)
		{
			// Throws InvalidCastException if the leg held in elementaryLeg is not a LegVarianceSwap.
			LegVarianceSwap legVarianceSwap = (LegVarianceSwap) this.elementaryLeg;

			// The price is sent as the variance swap market price level, with no percent or spot
			// conversion.
			return financialToolBox.ImpliedVolatilityOfVarianceSwap(
					legVarianceSwap.ExpiryDate,
					price
			);
		}
	}
}
