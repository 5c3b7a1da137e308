/*
 * Parses one Product element: the optional ParameterString attribute, the required DerivativeType
 * attributes, then each Leg under Legs and each QuoteId under QuoteIds, each parsed by its own
 * class and kept in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GarlaLin.BLL
{
    internal class Product
    {
        private string ParameterString = string.Empty;
        private string DerivativeClassCode =null;
        private string DerivativeTypeCode = null;
        private string DerivativeTypeName = null;
        private bool DerivativeTypeIsPriceInPercent = false;
        private string DerivativeTypeLotSize = null;

        private List<Leg> legs = new List<Leg>();
        
        internal List<QuoteId> quoteIds = new List<QuoteId>();

     
        internal void Parse(XElement node)
        {
            // Without the attribute, ParameterString keeps its empty-string default rather than
            // null.
            if (node.Attribute("ParameterString") !=null)
            {
                this.ParameterString = node.Attribute("ParameterString").Value;
            }

            //Parsing DerivativeType
            this.DerivativeClassCode = node.Element("DerivativeType").Attribute("DerivativeClassCode").Value;
            this.DerivativeTypeCode = node.Element("DerivativeType").Attribute("DerivativeTypeCode").Value;
            this.DerivativeTypeName = node.Element("DerivativeType").Attribute("DerivativeTypeName").Value;
            // The DerivativeType child and all five attributes are required; a missing one throws
            // on the .Value access, and DerivativeTypeIsPriceInPercent must parse as true or
            // false.
            this.DerivativeTypeIsPriceInPercent = Boolean.Parse( node.Element("DerivativeType").Attribute("DerivativeTypeIsPriceInPercent").Value);
            this.DerivativeTypeLotSize = node.Element("DerivativeType").Attribute("DerivativeTypeLotSize").Value;
            //end of DerivativeType

            //Parsing legs
            foreach (XElement legNode in node.Element("Legs").Elements("Leg"))
            {
                // The Legs and QuoteIds containers are both required, since a missing one makes
                // the Elements call throw; either may be empty.
                Leg leg = new Leg();
                leg.Parse(legNode);
                legs.Add(leg);
            }
            //End of Parsing legs

            //Parsing QuoteIds
            foreach (XElement quoteIdNode in node.Element("QuoteIds").Elements("QuoteId"))
            {
                QuoteId quoteId = new QuoteId();
                quoteId.Parse(quoteIdNode);
                quoteIds.Add(quoteId);
            }
        }
    }
}
