/*
 * Parses one Reference element: three optional string attributes, and a Product for each Product
 * child in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GarlaLin.BLL
{
    internal class UnderlyingReference
    {
        internal List<Product> products = new List<Product>();
        internal string ReferenceItemString=null;
        internal string Spot=null;
        internal string ExpiryDate=null;

        internal void Parse(XElement node)
        {
            // Each attribute is read only when present; an absent one leaves its field null.
            if (node.Attribute("ReferenceItemString") != null)
            {
                this.ReferenceItemString = node.Attribute("ReferenceItemString").Value;
            }

            if( node.Attribute("Spot") != null)
            {
                 this.Spot = node.Attribute("Spot").Value;
            }

            if(node.Attribute("ExpiryDate") != null)
            {
                 this.ExpiryDate = node.Attribute("ExpiryDate").Value;
            }

            // Zero Product children leave products empty without error.
            foreach (XElement productNode in node.Elements("Product"))
            {
                Product product = new Product();
                product.Parse(productNode);
                this.products.Add(product);
            }

        }
    }
}
