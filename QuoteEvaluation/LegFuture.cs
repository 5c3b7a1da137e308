/*
 * Prices a future leg: the constructor hands everything to LegDeltaOne, and ComputeGreeks stores
 * the toolbox's greeks computed from the reference future spot with the leg's expiry and isPercent
 * flag.
 */
using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Future leg, priced from the reference future spot.
	/// </summary>
	public class LegFuture : LegDeltaOne
	{
		internal LegFuture (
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

		/// <summary>
		/// LegForward overrides this to price from the cash spot instead.
		/// </summary>
		internal override void ComputeGreeks (
			FinancialToolBox financialToolBox
			)
		{
			this.greeks = financialToolBox.GreeksOfFutureBasedOnReferenceFutureSpot(this.ExpiryDate, this.reference, this.underlying, this.isPercent);
		}
	}
}
