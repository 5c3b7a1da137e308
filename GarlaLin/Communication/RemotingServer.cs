/*
 * Exposes the pricing service over .NET Remoting and forwards each call to the communication
 * object held by a shared BridgeHost. SetConfigurationParameters must run first: it hands the
 * configuration to the bridge and initialises its communication object, and the forwarding methods
 * refuse to work while that object is null. Pricing calls get a sequence number so their begin and
 * end log entries can be paired, and each failure in the configuration and forwarding methods is
 * logged before being rethrown to the remote caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Remoting.Lifetime;
using Norrizo.PricingService;
using Norrizo.Tools.Common;

namespace GarlaLin.Communication
{   
    public class RemotingServer : MarshalByRefObject, IPricingService
    {
        private BridgeHost bridge;
        
        public RemotingServer(BridgeHost bridge)
        {
            this.bridge = bridge;
        }

        /// <summary>
        /// Returning null gives the remoted object an infinite lease, so the remoting lifetime
        /// service never disconnects it while the process runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void SetConfigurationParameters(NameValueCollection nameValueCollection, string entityCode, string addresseeCode)
        {
            try
            {
                Log.Info("Connecting by Remoting.");
                Dictionary<string, string> parameters = new Dictionary<string, string>();

                if (nameValueCollection != null)
                {
                    for (int i = 0; i < nameValueCollection.Count; i++)
                    {
                        // Keys are unique in a NameValueCollection, and Get(i) returns all values
                        // of a repeated key joined by commas, so each key maps to one string here.
                        parameters[nameValueCollection.GetKey(i)] = nameValueCollection.Get(i);
                    }
                }

                bridge.ParseUTSParameters(parameters);
                // The communication object is initialised on every configuration call, so each
                // call re-runs its Init.
                if (bridge.oCommunicate != null)
                {
                    bridge.oCommunicate.Init();
                }
                else
                {
                    throw new ApplicationException("Internal error in the bridge");
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        public void Start(string entityCode, string addresseeCode)
        {
        }

        public void Stop(string entityCode, string addresseeCode)
        {
        }

        /// <summary>
        /// Shared by ComputeDerivative and Refresh; Interlocked.Increment keeps ids unique across
        /// concurrent remote calls, the first call getting 1.
        /// </summary>
        private int requestIdIncr = 0;


        public string ComputeDerivative(string xmlPricingRequest)
        {
            try
            {
                if (bridge.oCommunicate == null)
                {
                    throw new ApplicationException("Bridge not initialized.");
                }

                int rid = System.Threading.Interlocked.Increment(ref requestIdIncr);

                Log.Info("ComputeDerivatives.Begin " + rid.ToString(), "", xmlPricingRequest);

                try
                {
                    string response = this.bridge.oCommunicate.ForwardComputeDerivatives(xmlPricingRequest);
                    Log.Info("ComputeDerivative.End " + rid.ToString(), "", response);
                    return response;
                }
                catch (Exception ex)
                {
                    // A forwarding failure is logged here with its request id, then again by the
                    // outer handler, before it reaches the caller unchanged.
                    Log.Warning("ComputeDerivative.End " + rid.ToString(), ex.ToString());
                    throw;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public string[] GetPricingCommandList()
        {
            try
            {
                if (bridge.oCommunicate == null)
                {
                    throw new ApplicationException("Bridge not initialized.");
                }

                return this.bridge.oCommunicate.ForwardGetPricingCommandList();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Used in custom pricings with a specific command.
        /// </summary>
        public string Refresh(string xmlPricingRequest, string pricingCommand)
        {
            try
            {
                if (bridge.oCommunicate == null)
                {
                    throw new ApplicationException("Bridge not initialized.");
                }

                int rid = System.Threading.Interlocked.Increment(ref requestIdIncr);
                Log.Info("Refresh.Begin " + rid.ToString(), "", xmlPricingRequest);

                try
                {
                    string response = this.bridge.oCommunicate.ForwardCustomCommand(xmlPricingRequest, pricingCommand);
                    Log.Info("Refresh.End " + rid.ToString(), "", response);
                    return response;
                }
                catch (Exception ex)
                {
                    Log.Warning("Refresh.End " + rid.ToString(), ex.ToString());
                    throw;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public bool IsStarted(string entityCode, string addresseeCode)
        {
            return true;
        }

        /// <summary>
        /// Ends the whole hosting process with exit code 0, not just this object.
        /// </summary>
        public void Kill()
        {
            System.Environment.Exit(0);
        }
    }    
}
