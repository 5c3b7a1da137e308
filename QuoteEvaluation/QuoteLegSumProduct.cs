/*
 * Accumulates a multiplier-weighted sum of each greek over the legs of a quote, then writes the
 * totals as named items under one XML node. InitializeGreeks must run first: it builds
 * QuoteLegSumproductGreek entries copied from a Greeks template by name, format and participation
 * flag. Each InvolveLeg call then adds greek value times leg multiplier to the participating
 * entries, pairing them by position and checking names. The remaining methods pass item appends,
 * edits, cleaning and removals on the same node to XmlToolBox.
 */
using System;
using System.Xml;

namespace QuoteEvaluation
{
	internal class QuoteLegSumProduct
	{
		#region FIELDS --------------------------------------------------------------------------------------------------

		/// <summary>
		/// Every item write in this class goes to this node.
		/// </summary>
		private XmlNode                   xmlNode;
		internal QuoteLegSumProductGreeks greeks;

		#endregion ------------------------------------------------------------------------------------------------------

		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		internal QuoteLegSumProduct(XmlNode xmlNodeQuoteLegSumProduct)
		{
			xmlNode = xmlNodeQuoteLegSumProduct;
		}	

		#endregion ------------------------------------------------------------------------------------------------------

		#region METHODS -------------------------------------------------------------------------------------------------

		#region Internals -------------------------------------------

		/// <summary>
		/// Replaces any previous totals with fresh ones, so calling it again restarts the
		/// accumulation.
		/// </summary>
		internal void InitializeGreeks(Greeks greeks)
		{
			this.greeks = new QuoteLegSumProductGreeks(greeks);
		}

		internal void InvolveLeg(Leg leg)
		{
			// Copies the leg's greeks into an array so they can be read by position alongside
			// this.greeks.
			Greek[] greeks = new Greek[leg.greeks.Length];

			int index = -1;

			foreach (Greek greek in leg.greeks)
			{
				index++;

				greeks[index] = greek;
			}

			for (int j=0; j<this.greeks.Length; j++)
			{
				QuoteLegSumproductGreek sumProductGreek     = (QuoteLegSumproductGreek)this.greeks[j];
				Greek legGreek                              = greeks[j];

				// Entries are paired by index, so the leg must list the same greeks in the same
				// order; a differing name throws.
				if (sumProductGreek.Name != legGreek.Name)
				{
					throw new Exception(
						""
						+ "Name mismatching between QuoteLegSumProduct and Leg : '"
						+ sumProductGreek.Name + "' versus '"
						+ legGreek.Name + "'.");
				}

				if (sumProductGreek.ParticipatesToSumproduct == true)
				{
					// For example, a leg Delta of 0.5 with Multiplier 10 adds 5 to the Delta
					// total. The cast above is needed because Value is redeclared with new, so
					// through a Greek reference only the base property would be reached.
					sumProductGreek.Value += (legGreek.Value * leg.Multiplier);
				}
			}
		}

		/// <summary>
		/// Writes one item per entry, in template order, carrying the accumulated value.
		/// </summary>
		internal void AppendGreeksAsLegItemXmlNodes()
		{
			foreach(QuoteLegSumproductGreek greek in greeks)
			{
				XmlToolBox.AppendNewNamedItem(this.xmlNode, greek.Name, greek.Value, greek.Format);
			}
		}

		internal void ModifyValueOfGreekNamed(string name, double value, string format)
		{
			XmlToolBox.SetValueOfNamedItem(this.xmlNode, name, value, format);
		}

		/// <summary>
		/// Removes from the node the three items named by Leg's class code, type code and
		/// price-in-percent constants.
		/// </summary>
		internal void RemoveUnnecessaryLegItemsNamed()
		{
			XmlToolBox.RemoveItemNamed(this.xmlNode, Leg.itemDerivativeClassCode);
			XmlToolBox.RemoveItemNamed(this.xmlNode, Leg.itemDerivativeTypeCode);
			XmlToolBox.RemoveItemNamed(this.xmlNode, Leg.itemIsPriceInPercent);
		}

		internal void CleanTheValueOfItemNamed(string name)
		{
			XmlToolBox.CleanItemNamed(this.xmlNode, name);
		}

		internal void AppendNewNamedItem(string itemName, double itemValue, string itemFormat)
		{
			XmlToolBox.AppendNewNamedItem(this.xmlNode, itemName, itemValue, itemFormat);
		}

		#endregion

		#endregion ------------------------------------------------------------------------------------------------------
	}


	internal class QuoteLegSumproductGreek : Greek
	{
		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		/// <summary>
		/// The base receives NaN. Participating greeks are then reset to 0 so InvolveLeg's sums
		/// start from zero, while non-participating ones are never summed.
		/// </summary>
		public QuoteLegSumproductGreek(
				string name
			, string format
			, bool participatesToSumproduct
			)
			: base(name, Double.NaN, format, participatesToSumproduct)
		{
			if (participatesToSumproduct == true)
			{
				this.value = 0;
			}
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region PROPERTIES ----------------------------------------------------------------------------------------------

		/// <summary>
		/// Hides the base Value with a settable one, which is reachable only through a
		/// QuoteLegSumproductGreek reference.
		/// </summary>
		internal new double Value			
		{
			get { return value; } 
			set { this.value = value; }
		}

		#endregion ------------------------------------------------------------------------------------------------------
	}

	internal class QuoteLegSumProductGreeks : Greeks
	{
		#region CONSTRUCTOR ---------------------------------------------------------------------------------------------

		/// <summary>
		/// Builds a new list rather than sharing the template's, so adding to the totals never
		/// touches the template greeks.
		/// </summary>
		internal QuoteLegSumProductGreeks(Greeks greeks)
		{
			this.greeks = new System.Collections.ArrayList();

			foreach (Greek greek in greeks)
			{
				this.greeks.Add(new QuoteLegSumproductGreek(greek.Name, greek.Format, greek.ParticipatesToSumproduct));
			}
		}

		#endregion ------------------------------------------------------------------------------------------------------

		#region METHODS -------------------------------------------------------------------------------------------------

		#region Implemented Interfaces -----------------------------

		/// <summary>
		/// Hides the base enumerator, so foreach on a QuoteLegSumProductGreeks variable walks this
		/// new list.
		/// </summary>
		public new System.Collections.IEnumerator GetEnumerator()
		{
			return greeks.GetEnumerator();
		}

		#endregion

		#endregion ------------------------------------------------------------------------------------------------------
	}
}
