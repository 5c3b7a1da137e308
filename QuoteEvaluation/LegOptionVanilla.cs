using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// European ("E") or American ("A") call ("C") or put ("P") of a given strike.
	/// </summary>
	public class LegOptionVanilla : Leg
	{
		private double strike;
		private bool isPercent;

		internal double Strike { get { return this.strike; } }
		/// <summary>
		/// If <c>true</c> the premium is a percentage of the cash spot.
		/// </summary>
		internal bool IsPercent { get { return this.isPercent; } }
		internal double Volatility { get { return ((GreeksOptionVanilla) this.greeks).Volatility; } }

		internal LegOptionVanilla (
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			double multiplier,
			DateTime expiryDate,
			double strike,
			bool isPercent,
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			) : base(derivativeClassPricerCode, derivativeTypePricerCode, multiplier, expiryDate, xmlNodeLeg, reference, underlying)
		{
			this.strike = strike;
			this.isPercent = isPercent;
		}

		internal override void ComputeGreeks (
			FinancialToolBox financialToolBox
			)
		{
			this.greeks = financialToolBox.GreeksOfOptionVanilla(this.DerivativeClassPricerCode, this.DerivativeTypePricerCode, this.ExpiryDate, this.strike, this.reference, this.underlying);
		}
	}
}
