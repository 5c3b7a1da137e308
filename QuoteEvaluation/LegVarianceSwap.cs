/*
 * Prices a variance swap: the constructor passes everything to Leg, and ComputeGreeks stores the
 * toolbox's greeks computed from the expiry, the reference and the underlying alone, without the
 * multiplier or the pricer codes.
 */
using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Variance swap to the leg's expiry.
	/// </summary>
	public class LegVarianceSwap : Leg
	{
		internal LegVarianceSwap (
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			double multiplier,
			DateTime expiryDate,
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			) : base(derivativeClassPricerCode, derivativeTypePricerCode, multiplier, expiryDate, xmlNodeLeg, reference, underlying)
		{}

		internal override void ComputeGreeks (
			FinancialToolBox financialToolBox
			)
		{
			this.greeks = financialToolBox.GreeksOnVarianceSwap(this.ExpiryDate, this.reference, this.underlying);
		}
	}
}
