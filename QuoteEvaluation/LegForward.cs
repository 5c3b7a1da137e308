/*
 * Prices a forward with LegFuture's construction unchanged; only ComputeGreeks differs, asking the
 * toolbox for greeks based on the reference cash spot rather than the future spot.
 */
using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Forward leg, a kind of future priced from the reference cash spot.
	/// </summary>
	public class LegForward : LegFuture
	{
		internal LegForward (
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			double multiplier,
			DateTime expiryDate,
			bool isPercent,
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			) : base(derivativeClassPricerCode, derivativeTypePricerCode, multiplier, expiryDate, isPercent, xmlNodeLeg, reference, underlying)
		{}

		internal override void ComputeGreeks (
			FinancialToolBox financialToolBox
			)
		{
			// isPercent, set through the constructor chain, is passed on as given.
			this.greeks = financialToolBox.GreeksOfForwardBasedOnReferenceCashSpot(this.ExpiryDate, this.reference, this.underlying, this.isPercent);
		}
	}
}
