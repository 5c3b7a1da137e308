using System;
using System.Xml;

namespace QuoteEvaluation
{
	/// <summary>
	/// Describes the "spot" used to calculate the <see cref="ReferenceCash.Delta"/> and the <see cref="Greeks"/>.
	/// <para>
	/// If the reference items contain a Spot, a <see cref="ReferenceCash"/> is created.
	/// </para>
	/// <para>
	/// Otherwise, a <see cref="ReferenceFuture"/> is created.
	/// </para>
	/// </summary>
	public abstract class Reference
	{
						 //Input Data
						 private XmlNode xmlNode;
		/// <summary>
		/// The ReferenceItemString attribute is required; the constructor throws if the reference
		/// items lack it.
		/// </summary>
		private const string xqlReferenceItemString = "@ReferenceItemString";

		       /// <summary>
		       /// The presence of this node alone picks the cash branch in New, whatever its value.
		       /// </summary>
		       private         const           string  xqlCashSpot           = "ReferenceItem[@Name='Spot']";
		private         const           string  xqlCashSpotValue      = xqlCashSpot + "/@Value";
		private         const           string  xqlFutureExpiryDateValue= "ReferenceItem[@Name='FutureExpiryDate']/@Value";
		private         const           string  xqlFutureSpotValue    = "ReferenceItem[@Name='FutureSpot']/@Value";
		private         const           string  xqlFutureBasisValue   = "ReferenceItem[@Name='FutureBasis']/@Value";
		private         const           string  xqlCashBasis          = "ReferenceItem[@Name='Basis']";
		private         const           string  xqlDelta              = "ReferenceItem[@Name='Delta']";
		private         const           string  xqlDeltaValue         = xqlDelta + "/@Value";

		private string referenceItemString;
		/// <summary>
		/// Contains all the parameters and codes that define the basis of the data contained in the <see cref="FinancialToolBox"/>.
		/// <para>
		/// The Dll that inherits from <see cref="FinancialToolBox"/> decides its own <see cref="ReferenceItemString"/> convention.
		/// </para>
		/// </summary>
		internal string ReferenceItemString { get { return this.referenceItemString; } }

		protected Reference(XmlNode xmlNodeReferenceItems)
		{
			xmlNode = xmlNodeReferenceItems;
			// Its content is left to the FinancialToolBox implementation and never parsed here.
			referenceItemString = XmlToolBox.ExtractString(xmlNode, xqlReferenceItemString);
		}

		/// <summary>
		/// Returns the reference <see cref="ReferenceCash.Spot"/> or <see cref="ReferenceFuture.ComputedOrRetrievedCashSpot"/>.
		/// </summary>
		public double GetCashSpot()
		{
			// Every Reference is one of these two subclasses; any other subclass would fail the
			// cast on the else branch.
			if (this is ReferenceCash) return ((ReferenceCash) this).Spot;
			else return ((ReferenceFuture) this).ComputedOrRetrievedCashSpot;
		}

		public DateTime GetUnderlyingExpiry()
		{
			// A cash reference has no expiry, so today is returned, which gives zero time to
			// expiry.
			if (this is ReferenceCash) return DateTime.Today;
			return ((ReferenceFuture) this).ExpiryDate;
		}

		/// <summary>
		/// Creates a <see cref="ReferenceCash"/> if the reference items contain a Spot.
		/// <para>
		/// Otherwise, create a <see cref="ReferenceFuture"/>.
		/// </para>
		/// </summary>
		/// <param name="xmlNodeReferenceItems">XML Input Data: the reference items.</param>
		/// <returns><see cref="Reference"/></returns>
		internal static Reference New(XmlNode xmlNodeReferenceItems)
		{
			// With a Spot item, only Spot and Delta are read; without it, FutureExpiryDate,
			// FutureSpot, FutureBasis and Delta are all required, and any missing one throws.
			if (xmlNodeReferenceItems.SelectSingleNode(Reference.xqlCashSpot) != null)
			{
				double cashSpot = XmlToolBox.ExtractDouble(xmlNodeReferenceItems, Reference.xqlCashSpotValue);
				return new ReferenceCash(xmlNodeReferenceItems, cashSpot, XmlToolBox.ExtractDouble(xmlNodeReferenceItems, Reference.xqlDeltaValue)); 
			}
			else
			{
				DateTime futureExpiryDate = XmlToolBox.ExtractDateTime(xmlNodeReferenceItems, Reference.xqlFutureExpiryDateValue);
				double futureSpot = XmlToolBox.ExtractDouble(xmlNodeReferenceItems, Reference.xqlFutureSpotValue);
				double futureBasis = XmlToolBox.ExtractDouble(xmlNodeReferenceItems, Reference.xqlFutureBasisValue);
				double delta = XmlToolBox.ExtractDouble(xmlNodeReferenceItems, Reference.xqlDeltaValue);
				return new ReferenceFuture(xmlNodeReferenceItems, futureExpiryDate, futureSpot, futureBasis, delta);
			}
		}

		/// <summary>
		/// Calls <see cref="XmlToolBox.AppendNewNamedItem"/>.
		/// </summary>
		internal void NewXmlNodeReferenceItem(string name, double value, string format)
		{
			// Each call appends a new item and never updates an existing one, so repeated setter
			// calls leave duplicate names.
			XmlToolBox.AppendNewNamedItem(this.xmlNode, name, value, format);
		}
	}
}
