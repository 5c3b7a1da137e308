using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Describes the "spot" used to calculate the <see cref="ReferenceCash.Delta"/> and the <see cref="Greeks"/> when there is no Future.
	/// <para>
	/// A <see cref="ReferenceFuture"/> is created when there is Future.
	/// </para>
	/// </summary>
	public class ReferenceCash : Reference
	{
					private double spot;
					private double delta;

	/// <summary>
	/// The cash spot value.
	/// </summary>
	public double Spot
	{
		get { return spot; }
		set
		{
			// Setting Spot also appends a ComputedOrRetrievedCashSpot item to the reply; the
			// constructor writes the fields directly so that no item is appended then.
			spot = value;
			this.NewXmlNodeReferenceItem("ComputedOrRetrievedCashSpot", this.spot, "0.00");
		}
	}

	/// <summary>
	/// The delta value.
	/// </summary>
	public double Delta { get { return delta; } set { delta = value; this.NewXmlNodeReferenceItem("ComputedOrRetrievedDelta", this.delta, "0.00"); } }

		internal ReferenceCash(XmlNode xmlNodeReferenceItems, double cashSpot, double delta):
			base(xmlNodeReferenceItems)
		{
			// Fields are set directly so that building the object writes nothing to the XML.
			this.spot = cashSpot;
			this.delta = delta;
		}
	}
}
