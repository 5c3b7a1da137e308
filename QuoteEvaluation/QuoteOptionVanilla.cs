using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Defines a <see cref="Quote"/> associated with a <see cref="DerivativeTypePricer.OptionVanilla"/> expiring at <see cref="LegOptionVanilla.ExpiryDate"/>.
	/// </summary>
	public class QuoteOptionVanilla: QuoteElementary 
	{
		protected LegOptionVanilla leg;

		internal QuoteOptionVanilla(QuoteInfo info, Underlying underlying, Reference reference, TradingInterest[] tradingInterests, Leg[] legs, XmlDocument xmlDocumentQuoteEvaluationReply):
			base(info, underlying, reference, tradingInterests, legs, xmlDocumentQuoteEvaluationReply)
		{
			// The base constructor has already stored the leg in elementaryLeg; the cast throws
			// InvalidCastException if that leg is not a LegOptionVanilla.
			leg = (LegOptionVanilla)elementaryLeg;
		}

		public override void EvaluationReply(FinancialToolBox financialToolBox)
		{
			base.EvaluationReply(financialToolBox);
			this.evaluateTradingInterests(financialToolBox);
			// The leg volatility is written as the fair value with format "0.0", so one decimal is
			// kept in the reply.
			this.appendTradingFairValueInterestFairValue(this.leg.Volatility, "0.0");
			// Runs last, after every fair value and trading interest has been appended to the
			// reply.
			base.cleanXmlDocumentQuoteEvaluationReply();
		}

		/// <summary>
		/// Calls <see cref="FinancialToolBox.ImpliedVolatilityOfOptionVanilla"/>.
		/// </summary>
		/// <param name="price">Premium as a point or a percentage of the cash spot depending on the value of <see cref="LegOptionVanilla.IsPercent"/>.</param>
		protected override Items evaluateTradingInterest(FinancialToolBox financialToolBox, double price)
		{
			double premium;
			// A percent premium is turned into points of the cash spot: 2.5 with a spot of 4000
			// gives 2.5 * 4000 / 100 = 100.
			if (this.leg.IsPercent) premium = price * this.reference.GetCashSpot() / 100; else premium = price;

			return financialToolBox.ImpliedVolatilityOfOptionVanilla(
					this.leg.DerivativeClassPricerCode,
					this.leg.DerivativeTypePricerCode, 
					this.leg.ExpiryDate, 
					this.leg.Strike,
					premium, 
					this.reference,
					this.underlying
			);
		}
	}
}
