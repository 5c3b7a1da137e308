using System;
using System.Collections.Generic;
using System.ServiceModel;
using Norrizo.Tools.Common;
using GarlaLin.Communication;

namespace GarlaLin.PricingService
{
    /// <summary>
    /// Model of the client in our pricing service.
    /// (The bridge here is basically a directory of connected clients, respond to their requests and solve misunderstanding. His only job is to pass along the messages.)
    /// </summary>
    class ConnectedClient
    {
        /// <summary>
        /// Get/Set the sessionId of the connected client (WCF concept).
        /// </summary>
        internal string SessionId
        {
            get;
            private set;
        }

        /// <summary>
        /// (Method Callback) : Proxy to the callback endpoints of the connected client, also known as "Method Callback". The object is instantiated if the connected client, we request the handle to give us so.
        /// </summary>
        internal IPricingServiceDuplexCallback Callback
        {
            get;
            private set;
        }

        /// <summary>
        /// True if the client has subscribed to the floating of our bridge pricer, meaning that he will get the pushed message of the pricer as well (e.g. Realtime display of the LmeGateway pricer messages).
        /// </summary>
        internal bool HasSubscribed
        {
            get;
            set;
        }

        /// <summary>
        ///  True if the client subscribed for a response of the pricer (2-way call).
        /// </summary>
        internal bool IsIn2WayCall
        {
            get;
            set;
        }

        internal ConnectedClient(string sessionId)
        {
            this.SessionId = sessionId;
            // OperationContext.Current is only set on a WCF operation thread, so this constructor
            // must run inside a service call; anywhere else it throws before the client is built.
            this.Callback = OperationContext.Current.GetCallbackChannel<IPricingServiceDuplexCallback>();
            // IsIn2WayCall is not set here and starts as false.
            this.HasSubscribed = false;
        }
    }

    /// <summary>
    /// (Session-Full Service with Async Duplex CallBack): Implementation of our Pricing Bridge Service, one of the Session types is : Session-Full Service. In this session type, our service is allowed to maintaining state across operation invocations that is shared with other clients, also known as "session-full service".
    /// For a service to be a session-full service, it must use the ConcurrencyMode.Multiple value on its service that indicates that the service is multi-threaded and reentrant.
    /// This service is also "duplex", meaning that we have two way communications and that the client (NorrizoAPIClient == UTS C# API) is registering as a waiting for response by this service.
    /// The callbacks (contract) are async methods in our interface, UTS will simply instantiate a thread pump with an async event, without implementing behavior.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                    ConcurrencyMode = ConcurrencyMode.Multiple,
                    UseSynchronizationContext = false)]
    public class PricingService : IPricingServiceDuplex
    {
        /// <summary>
        /// Default constructor of our service.
        /// </summary>
        public PricingService()
        {
        }

        #region DirectCode mode commands

        /// <summary>
        /// Instruct the pricer to pricer the given Xml request
        /// </summary>
        /// <param name="xmlPricingRequest">Xml request compliant with the DirectCode request protocol</param>
        public void ComputeDerivatives(string xmlPricingRequest)
        {
            try
            {
                // The session id is read here, on the request thread, because
                // OperationContext.Current is not available on other threads; the host uses it to
                // tell the calling client apart.
                BridgeHost.Instance.OnComputeDerivatives(xmlPricingRequest,OperationContext.Current.SessionId);
            }
            catch(Exception ex)
            {
                Log.Error(ex);
                // A bare throw keeps the original stack trace: the error is logged on the bridge
                // side and still faults back to the caller.
                throw;
            }
        }

        /// <summary>
        /// Get all the customCommands supported by this pricer.
        /// </summary>
        /// <returns></returns>
        public string[] GetPricingCommandList()
        {
            try
            {
                // The command list comes from the host per session, so it can differ between
                // calling clients.
                return BridgeHost.Instance.OnGetPricingCommandList(OperationContext.Current.SessionId);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        #endregion 

        #region Common to all modes of communication
        /// <summary>
        /// Method to allow to check the network link between the bridge and the UTS.
        /// </summary>
        /// <returns></returns>
        public bool Ping()
        {
            // Does no work and touches no host state, so it answers even when the pricer is not
            // configured yet.
            return true;
        }

        public bool Subscribe()
        {
            try
            {
                // Returns true only when the host call does not throw; a failure is rethrown,
                // never turned into false.
                BridgeHost.Instance.OnClientSubscription(OperationContext.Current);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public void UnSubscribe()
        {
            try
            {
                BridgeHost.Instance.OnClientUnSubscription(OperationContext.Current);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public void Kill()
        {
            // Ends the whole process at once, for every connected client. It does not go through
            // the form's closing handler, so the host and Remoting objects are not disposed first.
            System.Environment.Exit(0);
        }
        #endregion


        /// <summary>
        /// Instruct the pricer to custom command the given Xml request with one of the commands supported from GetPricingCommandList
        /// </summary>
        /// <param name="xmlPricingRequest">Xml request compliant with the DirectCode request protocol</param>
        /// <param name="pricingCommand">Custom command name compliant with the GetPricingCommandList values</param>
        public void CustomCommand(string xmlPricingRequest, string pricingCommand)
        {
            try
            {
                // The command name should be one of the values returned by GetPricingCommandList.
                BridgeHost.Instance.OnCustomCommand(xmlPricingRequest, pricingCommand,OperationContext.Current.SessionId);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        #region New ParameterConfiguration version (introduced in 6.1)        
        public void SetConfigurationParameters(Dictionary<string, string> parameters)
        {
            try
            {
                Log.Info("Connecting by WCF.");
                // Parameters must be parsed before tryCommunicateInit, so that the init sees the
                // values just sent by UTS.
                BridgeHost.Instance.ParseUTSParameters(parameters);
                BridgeHost.Instance.tryCommunicateInit();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        #endregion
        #region Obsolete new connection methods
        /// <summary>
        /// Connect a new client to the bridge.
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            try
            {
                // The whole context is passed, not only the session id; the host's own result is
                // returned to the client.
                return BridgeHost.Instance.OnNewConnection(OperationContext.Current);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Disconnect the client from the bridge.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Only the session id is passed, so the host finds the client to drop by that id.
                BridgeHost.Instance.OnCloseConnection(OperationContext.Current.SessionId);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        #endregion
    }
}
