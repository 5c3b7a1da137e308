/*
 * Reads the VBA_Methods configuration section, a list of macro names with optional string
 * arguments used by the Excel pricer, through a section handler based on XmlSerializer. The
 * section is exposed as a shared instance created on first access, which falls back to an empty
 * list.
 */
using System;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace GarlaLin.Communication
{
    public class VBA_Methods
    {
        /// <summary>
        /// Filled on first access to Instance and never reloaded afterwards.
        /// </summary>
        private static VBA_Methods _configuration = null;
        private PricingCommand[] _pricingCommands;

        [XmlIgnore]
        public static VBA_Methods Instance
        {
            get
            {
                if (_configuration == null)
                    VBA_Methods.Init();
                return _configuration;
            }
        }

        /// <summary>
        /// Read errors, such as a missing handler registration, are traced and replaced by an empty
        /// instance, so Instance never returns null.
        /// </summary>
        private static void Init()
        {
            try
            {
                if (_configuration == null)
                {
                    _configuration = (VBA_Methods)ConfigurationManager.GetSection("VBA_Methods");
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("No VBA_Method found : " + ex.ToString());
            }
            //If the config file is empty, create an unserialisable default instance 
            if (_configuration == null)
            {
                _configuration = new VBA_Methods();
            }
        }

        public VBA_Methods()
        {
            // Starts empty, so a default instance has a non-null command list.
            _pricingCommands = new PricingCommand[0];
        }

        [XmlElement("VBA_Method")]
        public PricingCommand[] PricingCommands
        {
            get { return _pricingCommands; }
            set { _pricingCommands = value; }
        }

    }

    public class VBA_MethodsHandler : IConfigurationSectionHandler
    {
        public VBA_MethodsHandler()
        {
        }

        #region IConfigurationSectionHandler Members

        /// <summary>
        /// Deserializes the section element as VBA_Methods; each VBA_Method child becomes one
        /// PricingCommand.
        /// </summary>
        object IConfigurationSectionHandler.Create(object parent, object configContext, XmlNode section)
        {
            // Create the serializer for an VBA_Methods object 
            XmlSerializer configSer = new XmlSerializer(typeof(VBA_Methods));

            // Deserialize the contents of our XmlNode
            return (VBA_Methods)configSer.Deserialize(new XmlNodeReader(section));
        }

        #endregion
    }

    public class PricingCommand
    {
        private string _methodName;
        private string[] _arguments = null;

        [XmlElement("MethodName")]
        public string MethodName
        {
            get { return _methodName; }
            set { _methodName = value; }
        }

        /// <summary>
        /// Each repeated Argument element adds one string, in document order.
        /// </summary>
        [XmlElement("Argument")]
        public string[] Arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }

    }


}
