/*
 * Parses an underlying element of a pricing request: Parse records the given type, copies the
 * attributes whose names appear in a fixed list, and builds one UnderlyingReference, with its
 * products, for each Reference child. Lookups afterwards go through getAttributeValue.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GarlaLin.BLL
{
    internal class PricingUnderlying
    {
        private UnderlyingType Type = UnderlyingType.Unknown;  //Stock or Index (only index for now)
        internal List<UnderlyingReference> references = new List<UnderlyingReference>();

        /// <summary>
        /// Only these 18 names are read from the element; any other attribute is ignored, and the
        /// dictionary below is sized for exactly this count.
        /// </summary>
        private string[] ListOfAttributes = { "IndexPricerCode_Entity", "IndexPricerCode_Addressee", "IndexCode_User" , "IndexCode"
                                , "IndexName","IndexOwnerEntityCode", "IndexOwnerCode", "IndexSpecializedCode"
                                , "IndexFilter", "IndexPricingService_Addressee", "IndexPricingService_Entity"
                                , "IndexLocationCode","IndexHasFuture", "IndexExchangeName", "IndexCurrencyCode"
                                , "IndexCountryCode", "Reuters", "Bloomberg"
                                    };

        private Dictionary<string, string> Attributes = new Dictionary<string, string>(18);

        internal enum UnderlyingType
        {
            Unknown = 0,
            Stock,
            Index
        }

        internal virtual void Parse(UnderlyingType type, XElement nodeElement)
        {
            this.Type = type;

            for (int i = 0; i < ListOfAttributes.Length; i++)
            {
                if (nodeElement.Attribute(ListOfAttributes[i]) != null)
                {
                    // Absent attributes are skipped rather than stored as empty; a second Parse on
                    // the same instance would add the same keys again and make Add throw.
                    this.Attributes.Add(ListOfAttributes[i], nodeElement.Attribute(ListOfAttributes[i]).Value);
                }
            }

            foreach (XElement node in nodeElement.Elements("Reference"))
            {
                UnderlyingReference underlyingReference = new UnderlyingReference();
                underlyingReference.Parse(node);
                this.references.Add(underlyingReference);
            }
        }

        /// <summary>
        /// Returns false and leaves value untouched when the name was absent from the parsed
        /// element, so the caller's initial value acts as a default.
        /// </summary>
        internal bool getAttributeValue(string name, ref string value)
        {
            if (Attributes.ContainsKey(name))
            {
                value = Attributes[name];
                return true;
            }
           return false;
        }
    }

}
