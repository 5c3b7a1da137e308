using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// A European put and call of one strike and expiry, priced as one leg by put-call parity.
	/// The multiplier is the put's: the call has the opposite one. It is no leg of the request,
	/// so its name and codes are empty.
	/// </summary>
	public class LegEuropeanSynthetic : Leg
	{
		private double strike;

		internal double Strike { get { return this.strike; } }
		private GreeksEuropeanSynthetic Greeks { get { return (GreeksEuropeanSynthetic) this.greeks; } }
		internal double Premium { get { return this.Greeks.Premium; } }
		internal double Repo { get { return this.Greeks.Repo; } }
		internal double Rate { get { return this.Greeks.Rate; } }
		internal double DayCount { get { return this.Greeks.DayCount; } }
		internal double DiscountFactorRepo { get { return this.Greeks.DiscountFactorRepo; } }
		internal double DiscountFactorRate { get { return this.Greeks.DiscountFactorRate; } }
		internal double Dividend { get { return this.Greeks.Dividend; } }
		internal double Forward { get { return this.Greeks.Forward; } }

		internal LegEuropeanSynthetic (
			string name,
			double multiplier,
			DateTime expiryDate,
			double strike,
			string telrolixDerivativeClassCode,
			string telrolixDerivativeTypeCode,
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			) : base(derivativeClassPricerCode, derivativeTypePricerCode, multiplier, expiryDate, xmlNodeLeg, reference, underlying)
		{
			this.strike = strike;
		}

		internal override void ComputeGreeks (
			FinancialToolBox financialToolBox
			)
		{
			this.greeks = financialToolBox.GreeksOfEuropeanSynthetic(this.Multiplier, this.ExpiryDate, this.strike, this.reference, this.underlying);
		}
	}
}
