/*
 * Holds a quote whose leg mix was rejected, so callers still get a Quote object whose evaluation
 * does nothing.
 */
using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Returned for rejected leg mixes; the reply is the error document built by New.
	/// </summary>
	public class QuoteCannotBeEvaluated : Quote
	{
		private Leg[] legs;

		internal QuoteCannotBeEvaluated (
			QuoteInfo info,
			Underlying underlying,
			Reference reference,
			TradingInterest[] tradingInterests,
			Leg[] legs,
			XmlDocument xmlDocumentQuoteEvaluationReply
			) : base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
			this.legs = legs;
		}

		/// <summary>
		/// Left empty: the base reference work is skipped, so no toolbox call is made and the error
		/// reply is left as built.
		/// </summary>
		public override void EvaluationReply (
			FinancialToolBox financialToolBox
			)
		{}

		/// <summary>
		/// Not reached, because EvaluationReply neither evaluates trading interests nor cleans up;
		/// both methods throw if called.
		/// </summary>
		protected override Items evaluateTradingInterest (
			FinancialToolBox financialToolBox,
			double price
			)
		{
			throw new Exception("The method 'QuoteCannotBeEvaluated.evaluateTradingInterest(...) should never be called...");
		}

		protected override void cleanXmlDocumentQuoteEvaluationReply ()
		{
			throw new Exception("The method 'QuoteCannotBeEvaluated.cleanXmlDocumentQuoteEvaluationReply(...) should never be called...");
		}
	}
}
