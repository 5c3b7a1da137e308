/*
 * Loads CustomFieldsDataSet.xml with its schema once per instance and wraps the loaded data in the
 * bank toolbox. Static helpers build the XML fragments of a request by string concatenation:
 * reference items for cash or future, and legs with their items. Price wraps these fragments in a
 * full request with fixed underlying attributes and one trading interest per price. It then
 * evaluates the request and keeps the resulting Quote for inspection. The reader helpers pull
 * numbers from the reply by XPath and parse them with the invariant culture.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;
using Pricing_Bank;
using QuoteEvaluation;

namespace GarlaLin.Tests.Pricing
{
    /// <summary>
    /// Builds a quote request, prices it as DirectCodePricer does (data set read with its schema,
    /// toolbox, Quote.New, EvaluationReply) and reads the reply.
    /// </summary>
    internal class PricingRequest
    {
        /// <summary>
        /// Exposed so that a test can edit rows of the loaded data before pricing; the toolbox is
        /// built on this same object.
        /// </summary>
        internal readonly DataSet DataSet = new DataSet();
        internal readonly FinancialToolBox_Bank ToolBox;
        /// <summary>
        /// Replaced by each call to Price, so it always holds the quote of the latest request.
        /// </summary>
        internal Quote Quote;

        internal PricingRequest()
        {
            DataSet.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomFieldsDataSet.xml"), XmlReadMode.ReadSchema);
            ToolBox = new FinancialToolBox_Bank(new FinancialDataSet_Bank(DataSet));
        }

        /// <summary>
        /// "R" round-trips the double, so a price parses back to the same value. The invariant
        /// culture keeps '.' as the decimal separator, and NaN is written as "NaN".
        /// </summary>
        internal static string Text(double value) => value.ToString("R", CultureInfo.InvariantCulture);
        /// <summary>
        /// Relative to today: Date(365) is the expiry one year from now, matching the day counts
        /// used in the discounting.
        /// </summary>
        internal static string Date(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");
        /// <summary>
        /// Name and value are inserted without escaping, so callers pass plain text free of quotes
        /// and angle brackets.
        /// </summary>
        private static string Item(string element, string name, string value) => "<" + element + " Name=\"" + name + "\" Value=\"" + value + "\" />";
        internal static string Cash(double spot) => Item("ReferenceItem", "Spot", Text(spot)) + Item("ReferenceItem", "Delta", "0");
        internal static string Future(string expiryDate, double spot) =>
            Item("ReferenceItem", "FutureExpiryDate", expiryDate) + Item("ReferenceItem", "FutureSpot", Text(spot)) + Item("ReferenceItem", "FutureBasis", "NaN") + Item("ReferenceItem", "Delta", "0");

        /// <summary>
        /// One leg; more holds further LegItems as name, value pairs.
        /// </summary>
        internal static string Leg(string derivativeClass, string derivativeType, double multiplier, string expiryDate, params string[] more)
        {
            string leg = "<Leg>" + Item("LegItem", "TELROLIXDerivativeClassCode", derivativeClass) + Item("LegItem", "TELROLIXDerivativeTypeCode", derivativeType)
                + Item("LegItem", "IsPriceInPercent", "False") + Item("LegItem", "Multiplier", Text(multiplier)) + Item("LegItem", "ExpiryDate", expiryDate);
            // The extra items come in pairs: "Strike", "4000" becomes a LegItem named Strike with
            // value 4000. An odd count leaves the last pair incomplete.
            for (int i = 0; i < more.Length; i += 2)
                leg += Item("LegItem", more[i], more[i + 1]);
            return leg + "</Leg>";
        }

        /// <summary>
        /// Trading interests are named TI0, TI1... after their prices.
        /// </summary>
        internal XmlDocument Price(string underlyingCode, string referenceItems, string legs, params double[] prices)
        {
            // The underlying is always an EUR index with a future; only its pricer code varies
            // between requests.
            string xml = "<XML><QuoteEvaluationRequest QuoteId=\"Q1\"><Underlyings><Underlying UnderlyingPricerCode_Entity=\"" + underlyingCode
                + "\" UnderlyingPricerCode_Addressee=\"\" UnderlyingTypeCode=\"Index\" UnderlyingHasFuture=\"True\" UnderlyingPricingService_Entity=\"\""
                + " UnderlyingPricingService_Addressee=\"\" UnderlyingLocationCode=\"\" UnderlyingCurrencyCode=\"EUR\" UnderlyingName=\"\""
                + " UnderlyingCode_User=\"\" Reuters=\"\" Bloomberg=\"\" /></Underlyings><ReferenceItems ReferenceItemString=\"\">" + referenceItems + "</ReferenceItems><TradingInterests>";
            // The trading interest name follows the index of its price: the first price becomes
            // TI0, the second TI1.
            for (int i = 0; i < prices.Length; i++)
                xml += "<TradingInterest>" + Item("TradingInterestItem", "Name", "TI" + i) + Item("TradingInterestItem", "Price", Text(prices[i])) + "</TradingInterest>";
            XmlDocument request = new XmlDocument();
            request.LoadXml(xml + "</TradingInterests><Legs>" + legs + "</Legs></QuoteEvaluationRequest></XML>");
            // Quote.New chooses the quote kind from the request's legs, and the stored Quote lets
            // tests check that kind.
            Quote = Quote.New(request);
            Quote.EvaluationReply(ToolBox);
            return Quote.XmlDocumentQuoteEvaluationReply;
        }

        /// <summary>
        /// The XPath must select a node, such as an attribute, whose value is a number in invariant
        /// format.
        /// </summary>
        internal static double Value(XmlDocument reply, string xpath) => double.Parse(reply.SelectSingleNode(xpath).Value, CultureInfo.InvariantCulture);
        /// <summary>
        /// A figure of the whole quote, on the Leg0 node.
        /// </summary>
        internal static double Leg0(XmlDocument reply, string name) => Value(reply, "//Leg[@Index='0']/LegItem[@Name='" + name + "']/@Value");
        /// <summary>
        /// Finds the trading interest by its Name item and reads the ImpliedParameter item next to
        /// it.
        /// </summary>
        internal static double Implied(XmlDocument reply, string tradingInterest) =>
            Value(reply, "//TradingInterest[TradingInterestItem[@Name='Name']/@Value='" + tradingInterest + "']/TradingInterestItem[@Name='ImpliedParameter']/@Value");
    }
}
