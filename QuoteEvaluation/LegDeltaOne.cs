using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Future, forward or basis leg: priced from the cash spot, the repo and the day count to
	/// expiry.
	/// </summary>
	public abstract class LegDeltaOne : Leg
	{
		/// <summary>
		/// If <c>true</c> the price is a percentage of the cash spot.
		/// </summary>
		internal bool isPercent;

		internal GreeksDeltaOne Greeks { get { return (GreeksDeltaOne) this.greeks; } }
		internal double Price { get { return this.Greeks.Price; } }
		internal double Repo { get { return this.Greeks.Repo; } }
		internal double DayCount { get { return this.Greeks.DayCount; } }

		protected LegDeltaOne (
			string derivativeClassPricerCode,
			string derivativeTypePricerCode,
			double multiplier,
			DateTime expiryDate,
			bool isPercent,
			XmlNode xmlNodeLeg,
			Reference reference,
			Underlying underlying
			) : base(derivativeClassPricerCode, derivativeTypePricerCode, multiplier, expiryDate, xmlNodeLeg, reference, underlying)
		{
			this.isPercent = isPercent;
		}
	}
}
