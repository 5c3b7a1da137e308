/*
 * Holds one leg of a product: Parse reads the leg's index, its derivative type and each LegItem
 * name/value pair from XML, while AddResponseLegItem collects reply values under names that must
 * stay unique.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;


namespace GarlaLin.BLL
{
    internal class Leg
    {
        private string DerivativeClassCode = null;
        private string DerivativeTypeCode =null;
        private bool DerivativeTypeIsPriceInPercent=false;
        private int Index = 0;

        private Dictionary<string, string> requestLegItems = new Dictionary<string, string>();
        internal Dictionary<string, string> responseLegItems = new Dictionary<string, string>();
        

        internal void Parse(XElement node)
        {
            // Index and the DerivativeType child with its three attributes are required: a missing
            // one throws on .Value, and a non-numeric index or a flag other than true/false makes
            // parsing throw.
            this.Index = int.Parse(node.Attribute("Index").Value);

            this.DerivativeClassCode = node.Element("DerivativeType").Attribute("DerivativeClassCode").Value;
            this.DerivativeTypeCode = node.Element("DerivativeType").Attribute("DerivativeTypeCode").Value;
            this.DerivativeTypeIsPriceInPercent = Boolean.Parse(node.Element("DerivativeType").Attribute("DerivativeTypeIsPriceInPercent").Value);
            foreach (XElement legItem in node.Elements("LegItem") )
            {
                // A repeated LegItem Name makes Dictionary.Add throw.
                requestLegItems.Add(legItem.Attribute("Name").Value, legItem.Attribute("Value").Value);
            }
        }

        internal void AddResponseLegItem( string name , string value) {

            if (responseLegItems.ContainsKey(name))
            {
                throw new Exception(string.Format("Cannot add a LegItem with the following name : '{0}', this name is already used in an existing LegItem.",name));
            }

            responseLegItems.Add(name, value);
        }


    }
}
