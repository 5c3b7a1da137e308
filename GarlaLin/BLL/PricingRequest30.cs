/*
 * Parses a version 3.0 QuoteEvaluationRequest string into header values and two lists of
 * underlyings, indices and stocks, each filled by PricingUnderlying.Parse. GenerateXmlResponse
 * then walks those lists, index underlyings first, down through references and products to each
 * quote id, and lets every quote fill its own QuoteId element in a new XmlDocument. Parse must run
 * first, as the lists are the only state the response reads. A second Parse appends to the lists
 * instead of replacing them, and a header attribute missing on the second pass keeps its earlier
 * value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml;

namespace GarlaLin.BLL
{
    /// <summary>
    /// Parsed form of a version 3.0 QuoteEvaluationRequest, nested as underlying, reference,
    /// product, then quote ids.
    /// </summary>
    internal class PricingRequest30
    {
        /// <summary>
        /// Filled in document order from Indices/Index and Stocks/Stock, and emitted in the same
        /// order, so index quotes always come before stock quotes in the response.
        /// </summary>
        private List<PricingUnderlying> indices = new List<PricingUnderlying>();
        private List<PricingUnderlying> stocks = new List<PricingUnderlying>();

        /// <summary>
        /// Each header value stays at its default, DateTime.MinValue or null, when its attribute is
        /// absent.
        /// </summary>
        private DateTime operationDate;
        private string requestName;
        private string requestEntityCode;
        private string requesterCode;
        private string parameterPricingService;

        internal void Parse(string xmlRequest)
        {
            // Malformed text throws XmlException here, before any field or list is changed.
            XElement rootElement = XElement.Parse(xmlRequest);
            // The request element is looked up as a child of the document root; without it,
            // nothing is parsed and no error is raised.
            XElement rootNode = rootElement.Element("QuoteEvaluationRequest");

            if (rootNode == null)
            {
                return;
            }
            
            // The version is read from the outer root; a missing attribute is accepted, any value
            // other than "3.0" is rejected.
            XAttribute versionAttribute = rootElement.Attribute("XmlPricingMessageVersion");
            if (versionAttribute != null)
            {
                if (versionAttribute.Value != "3.0")
                {
                    throw new Exception("Parsing of the parsing request is only supported with version 3.0 of the pricing requests.");
                }
            }

            // The header attributes come from the request element, unlike the version, which is
            // read from the outer root.
            XAttribute operationDateAttribute = rootNode.Attribute("OperationDate");
            if (operationDateAttribute != null)
            {
                // DateTime.Parse uses the current thread culture, so the same text can parse
                // differently by machine.
                this.operationDate = DateTime.Parse(operationDateAttribute.Value);
            }

            XAttribute requesterNameAttribute = rootNode.Attribute("RequesterName");
            if (requesterNameAttribute != null)
            {
                // The RequesterName attribute is stored in requestName.
                this.requestName = requesterNameAttribute.Value;
            }

            XAttribute requestEntityCodeAttribute = rootNode.Attribute("RequestEntityCode");
            if (requestEntityCodeAttribute != null)
            {
                this.requestEntityCode = requestEntityCodeAttribute.Value;
            }

            XAttribute requesterCodeAttribute = rootNode.Attribute("RequesterCode");
            if (requesterCodeAttribute != null)
            {
                this.requesterCode = requesterCodeAttribute.Value;
            }

            XAttribute parameterPricingServiceAttribute = rootNode.Attribute("ParameterPricingService");
            if (parameterPricingServiceAttribute != null)
            {
                this.parameterPricingService = parameterPricingServiceAttribute.Value;
            }



            XElement underlyingsNode = rootNode.Element("Underlyings");
            // A missing Underlyings element throws NullReferenceException here, while a missing
            // MonoUnderlyings just ends parsing.
            XElement monoUnderlyingsNode = underlyingsNode.Element("MonoUnderlyings");

            if (monoUnderlyingsNode == null)
            {
                return;
            }

            // Indices and Stocks are each optional; a missing one leaves its list unchanged.
            XElement indexNode = monoUnderlyingsNode.Element("Indices");

            if (indexNode != null)
            {    
                foreach (XElement node in indexNode.Elements("Index"))
                {
                    PricingUnderlying pricingUnderlying = new PricingUnderlying();
                    // The type tag lets the one PricingUnderlying parser handle both Index and
                    // Stock elements.
                    pricingUnderlying.Parse(PricingUnderlying.UnderlyingType.Index, node);
                    indices.Add(pricingUnderlying);
                }
            }

            XElement stockNode = monoUnderlyingsNode.Element("Stocks");
            if (stockNode != null)
            {
                foreach (XElement node in stockNode.Elements("Stock"))
                {
                    PricingUnderlying pricingUnderlying = new PricingUnderlying();
                    pricingUnderlying.Parse(PricingUnderlying.UnderlyingType.Stock, node);
                    stocks.Add(pricingUnderlying);
                }
            }
        }

        internal bool ComputePricing()
        {
            return true;
        }

        /// <summary>
        /// Builds the root element and appends one QuoteId element per quote, filled by the quote.
        /// </summary>
        internal void GenerateXmlResponse(out XmlDocument xmlResponse)
        {
            // A new document is built on each call; with no quote ids, the result is the empty
            // QuoteEvaluationResponse root alone.
            xmlResponse = new XmlDocument();
            xmlResponse.LoadXml("<QuoteEvaluationResponse></QuoteEvaluationResponse>");

            foreach (PricingUnderlying pricingUnderlying in indices)
            {
                foreach (UnderlyingReference reference in pricingUnderlying.references)
                {
                    foreach (Product product in reference.products)
                    {
                        foreach (QuoteId quote in product.quoteIds)
                        {
                            // Each QuoteId starts with empty TradingInterests, ReferenceItems and
                            // LegItems children before the quote is asked to fill it.
                            XElement quoteIdElement = new XElement("QuoteId"
                                                            , new XElement("TradingInterests")
                                                            , new XElement("ReferenceItems")
                                                            , new XElement("LegItems")
                                            );
                            quote.generateOutputXML(quoteIdElement);
                            // The LINQ to XML element is copied through its reader into a node
                            // owned by xmlResponse, since an XElement cannot be appended to an
                            // XmlDocument directly.
                            xmlResponse.DocumentElement.AppendChild(xmlResponse.ReadNode(quoteIdElement.CreateReader()));
                        }
                    }
                }
            }

            // Same walk for stocks, producing QuoteId elements of the same shape after all index
            // quotes.
            foreach (PricingUnderlying pricingUnderlying in stocks)
            {
                foreach (UnderlyingReference reference in pricingUnderlying.references)
                {
                    foreach (Product product in reference.products)
                    {
                        foreach (QuoteId quote in product.quoteIds)
                        {
                            XElement quoteIdElement = new XElement("QuoteId"
                                                            , new XElement("TradingInterests")
                                                            , new XElement("ReferenceItems")
                                                            , new XElement("LegItems")
                                );
                            quote.generateOutputXML(quoteIdElement);
                            xmlResponse.DocumentElement.AppendChild(xmlResponse.ReadNode(quoteIdElement.CreateReader()));
                        }
                    }
                }
            }

        }

    }
}
