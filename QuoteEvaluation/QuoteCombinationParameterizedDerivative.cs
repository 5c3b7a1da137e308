/*
 * Prices a multi-leg combination of parameterized derivatives: after the base evaluation, the
 * sum-product greeks are written to the reply, and each trading-interest price is handed to the
 * toolbox to solve one valuation parameter for the whole combination. Unlike the other quote
 * kinds, no fair-value trading interest is appended.
 */
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Combination of parameterized derivatives; legs and their sum-product greeks are reported.
	/// </summary>
	public class QuoteCombinationParameterizedDerivative : QuoteCombination
	{
		internal QuoteCombinationParameterizedDerivative (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) :base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{}

		public override void EvaluationReply (
			FinancialToolBox financialToolBox
			)
		{
			base.EvaluationReply(financialToolBox);
			legSumProduct.AppendGreeksAsLegItemXmlNodes();
			evaluateTradingInterests(financialToolBox);
			base.cleanXmlDocumentQuoteEvaluationReply();
		}

		protected override Items evaluateTradingInterest (
			FinancialToolBox financialToolBox,
			double price
			)
		{
			// Leg data is rebuilt on every call, once per trading interest, from the legs' current
			// state.
			LegParameterizedDerivativeData[] legParameterizedDerivativeDatas = new LegParameterizedDerivativeData[legs.Length];
			for ( int legIndex = 0; legIndex < legs.Length; legIndex++ )
				legParameterizedDerivativeDatas[legIndex] = ((LegParameterizedDerivative)legs[legIndex]).CreateLegParameterizedDerivativeData();
			return financialToolBox.ImpliedValuationParameterOfParameterizedDerivativeCombination(legParameterizedDerivativeDatas, price);
		}
	}
}
