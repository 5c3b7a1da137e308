/*
 * Holds one quote's data across a request and its response. Parse reads the id, the optional
 * Basis, Delta and DisplayedParameterString attributes and the request trading interests from an
 * input node. generateOutputXML appends the response trading interests, reference items and legs
 * as new children under containers that must already exist in the output node. Request and
 * response data sit in separate collections, so nothing Parse reads is written back by
 * generateOutputXML. Each trading interest is a name-to-value dictionary keyed by its zero-based
 * position in the input.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GarlaLin.BLL
{
    /// <summary>
    /// QuoteId object
    /// </summary>
    class QuoteId
    {
        private int Id;
        /// <summary>
        /// Basis, Delta and DisplayedParameterString stay null when their attribute is absent from
        /// the input node.
        /// </summary>
        private string Basis;
        private string Delta;
        private String DisplayedParameterString;
        /// <summary>
        /// Keyed by input order: three TradingInterest elements give keys 0, 1 and 2.
        /// </summary>
        private Dictionary<int, Dictionary<String, string>> requestTradingInterests = new Dictionary<int, Dictionary<String, string>>();
        private Dictionary<int, Dictionary<String, string>> responseTradingInterests = new Dictionary<int, Dictionary<String, string>>();
        private Dictionary<String, string> responseReferenceItems = new Dictionary<String, string>();
        private List<Leg> responseLegs = new List<Leg>();

        /// <summary>
        /// Function that parses the input MapQuoteIdNode XML to get back the Id, the optional attributes and the trading interests
        /// </summary>
        /// <param name="node">MapQuoteIdNode XML node</param>
        internal void Parse(XElement node)
        {

            // Int32.Parse throws FormatException when the Id text is not an integer, so a bad Id
            // stops parsing before any trading interest is read.
            this.Id = Int32.Parse(node.Attribute("Id").Value);
            if (node.Attribute("Basis") != null)
                this.Basis = node.Attribute("Basis").Value;
            if (node.Attribute("Delta") != null)
                this.Delta = node.Attribute("Delta").Value;
            if (node.Attribute("DisplayedParameterString") != null)
                this.DisplayedParameterString = node.Attribute("DisplayedParameterString").Value;

            // Parse requires a TradingInterests child; without it Element returns null and the
            // Elements call fails.
            IEnumerable<XElement> xtis = node.Element("TradingInterests").Elements("TradingInterest");
            int iTradingInterestNumber = 0;
            foreach (XElement xti in xtis)
            {     
                // Dictionary.Add throws on an existing key, so calling Parse twice on the same
                // instance fails at the first trading interest.
                requestTradingInterests.Add(iTradingInterestNumber, new Dictionary<String, string>());
                Dictionary<String, string> requestTradingInterest = requestTradingInterests[iTradingInterestNumber];
                // A repeated Name within one trading interest makes Add throw ArgumentException.
                foreach (XElement xtii in xti.Elements("TradingInterestItem"))
                    requestTradingInterest.Add(xtii.Attribute("Name").Value, xtii.Attribute("Value").Value);

                iTradingInterestNumber++;
            }

        }


        /// <summary>
        /// Function generating the output XML (the pricing results)
        /// </summary>
        /// <param name="quoteIdNode">QuoteId XML node</param>
        internal void generateOutputXML(XElement quoteIdNode)
        {
            // TradingsInterests
            XElement tis = quoteIdNode.Element("TradingInterests");
            // New TradingInterest elements go after any children the container already has; the
            // output node must contain TradingInterests, ReferenceItems and LegItems elements
            // whenever the matching collection is non-empty.
            foreach (KeyValuePair<int, Dictionary<string, string>> responseTradingInterest in responseTradingInterests)
            {
                 XElement ti = new XElement("TradingInterest");
                foreach (KeyValuePair<string, string> ostrValue in responseTradingInterest.Value)
                {
                    XElement tii = new XElement("TradingInterestItem", new XAttribute("Name", ostrValue.Key), new XAttribute("Value", ostrValue.Value));
                    ti.Add(tii);
                }
                tis.Add(ti);
            }
            // ReferenceItems
            XElement ris = quoteIdNode.Element("ReferenceItems");
            foreach (KeyValuePair<string, string> refItems in responseReferenceItems)
            {
                XElement ri = new XElement("ReferenceItem", new XAttribute("Name", refItems.Key), new XAttribute("Value", refItems.Value));
                ris.Add(ri);
            }
            // Legs
            
            XElement lgs = quoteIdNode.Element("LegItems");
            // Each leg becomes one Leg element with one LegItem per name-value pair in its
            // responseLegItems.
            foreach (Leg responseLeg in responseLegs)      
            {
                XElement leg= new XElement("Leg");
                foreach (KeyValuePair<string, string> legItems in responseLeg.responseLegItems)
                {
                    XElement lg = new XElement("LegItem", new XAttribute("Name", legItems.Key), new XAttribute("Value", legItems.Value));
                    leg.Add(lg);
                }
                lgs.Add(leg);
            }
        }
    }
}
