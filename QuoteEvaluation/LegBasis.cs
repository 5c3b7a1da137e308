using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Basis leg, a kind of future: the future of this expiry less the cash spot.
	/// </summary>
	public class LegBasis : LegFuture
	{
		internal LegBasis (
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
			this.greeks = financialToolBox.GreeksOfBasisBasedOnReferenceFutureSpot(this.ExpiryDate, this.reference, this.underlying);
		}
	}
}
