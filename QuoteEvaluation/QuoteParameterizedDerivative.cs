using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Defines a <see cref="Quote"/> associated with a parameterized derivative expiring at <see cref="LegParameterizedDerivative.ExpiryDate"/>.
	/// </summary>
	public class QuoteParameterizedDerivative: QuoteElementary 
	{
		internal QuoteParameterizedDerivative(QuoteInfo info, Underlying underlying, Reference reference, TradingInterest[] tradingInterests, Leg[] legs, XmlDocument xmlDocumentQuoteEvaluationReply):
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
		/// Calls <see cref="FinancialToolBox.ImpliedValuationParameterOfParameterizedDerivative"/>.
		/// </summary>
		/// <param name="price">Premium passed unchanged to the <see cref="FinancialToolBox"/>.</param>
		protected override Items evaluateTradingInterest(FinancialToolBox financialToolBox, double price)
		{
			// Throws InvalidCastException if the leg held in elementaryLeg is not a
			// LegParameterizedDerivative.
			LegParameterizedDerivative legParameterizedDerivative = (LegParameterizedDerivative) this.elementaryLeg;
			// No percent conversion is done here, unlike the vanilla option: the toolbox receives
			// the premium exactly as quoted.
			return financialToolBox.ImpliedValuationParameterOfParameterizedDerivative(
					legParameterizedDerivative.DerivativeClassPricerCode,
					legParameterizedDerivative.DerivativeTypePricerCode, 
					legParameterizedDerivative.ExpiryDate, 
					legParameterizedDerivative.DescriptionParameters,
					price
			);
		}
	}
}
