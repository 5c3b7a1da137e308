using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Describes the "spot" used to calculate the <see cref="ReferenceFuture.Delta"/> and the <see cref="Greeks"/> when there is a Future.
	/// <para>
	/// A <see cref="ReferenceCash"/> is created when there is no Future.
	/// </para>
	/// </summary>
	public class ReferenceFuture: Reference
	{
			private DateTime expiryDate;
			private double spot;
			private double basis;
			private double delta;

			/// <summary>
			/// The ComputedOrRetrieved values stay 0 until the setters are called, so GetCashSpot
			/// returns 0 before that.
			/// </summary>
			private double computedOrRetrievedCashSpot;
			private double computedOrRetrievedBasis;
			/// <summary>
			/// Repo and DayCount have plain setters, so unlike the other properties they are never
			/// written to the XML.
			/// </summary>
			private double repo;
			private double dayCount;
			private GreeksDeltaOne greeks;

		/// <summary>
		/// <see cref="Quote"/> Expiry <see cref="DateTime"/>
		/// </summary>
		public DateTime ExpiryDate {get{return expiryDate;}}

		/// <summary>
		/// <see cref="Quote"/> Future Spot.
		/// </summary>
		public double Spot { get { return spot; } set { spot = value; this.NewXmlNodeReferenceItem("ComputedOrRetrievedFutureSpot", this.spot, "0.00"); } }

		/// <summary>
		/// <see cref="Quote"/> Future Basis.
		/// </summary>
		public double Basis { get { return basis; } set { basis = value; this.NewXmlNodeReferenceItem("ComputedOrRetrievedFutureBasis", this.basis, "0.00"); } }

		/// <summary>
		/// <see cref="Quote"/> Future Delta.
		/// </summary>
		public double Delta { get { return delta; } set { delta = value; this.NewXmlNodeReferenceItem("ComputedOrRetrievedDelta", this.delta, "0.00"); } }

		/// <summary>
		/// <see cref="Quote"/> Cash Spot Computed or Retrieved.
		/// </summary>
		public double ComputedOrRetrievedCashSpot { get { return computedOrRetrievedCashSpot; } set { computedOrRetrievedCashSpot = value; this.NewXmlNodeReferenceItem("ComputedOrRetrievedCashSpot", this.computedOrRetrievedCashSpot, "0.00"); } }

		/// <summary>
		/// <see cref="Quote"/> Cash Basis Computed or Retrieved.
		/// </summary>
		public double ComputedOrRetrievedBasis { get { return computedOrRetrievedBasis; } set { computedOrRetrievedBasis = value; this.NewXmlNodeReferenceItem("ComputedOrRetrievedBasis", this.computedOrRetrievedBasis, "0.00"); } }

		/// <summary>
		/// <see cref="Quote"/> Future Repo.
		/// </summary>
		public double Repo { get { return repo; } set { repo = value; } }

		/// <summary>
		/// <see cref="Quote"/> Future DayCount.
		/// </summary>
		public double DayCount { get { return dayCount; } set { dayCount = value; } }

		/// <summary>
		/// Set calls <see cref="Reference.NewXmlNodeReferenceItem"/> for each <see cref="Greek"/>.
		/// </summary>
		public GreeksDeltaOne Greeks
		{
			get { return greeks; }
			set
			{
				greeks = value;
				// Every Greek is appended as a reference item each time the property is set; a
				// second assignment duplicates them.
				foreach (Greek greek in greeks)
					this.NewXmlNodeReferenceItem(greek.Name, greek.Value, greek.Format);
			}
		}

		internal ReferenceFuture(XmlNode xmlNodeReferenceItems, DateTime futureExpiryDate, double futureSpot, double basis, double delta)
			:base(xmlNodeReferenceItems)
		{
			// Fields are set directly, so construction appends no XML items.
			this.expiryDate = futureExpiryDate;
			this.spot = futureSpot;
			this.basis = basis;
			this.delta = delta;
		}
	}
}
