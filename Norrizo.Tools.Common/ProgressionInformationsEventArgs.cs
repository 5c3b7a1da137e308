/*
 * Carries a progress message and its severity to ProgressionInformationsHandler handlers; both
 * values are set once, in the constructor.
 */
using System;

namespace Norrizo.Tools.Common {
    /// <summary>
    /// Event data that carries a message and its level, and no percentage.
    /// </summary>
    public class ProgressionInformationsEventArgs : EventArgs {
        public enum Level { BeginStep, EndStep, Info, Warning, DsetaError, CodeError }

        /// <summary>
        /// These fields are readonly, so an instance keeps the same values for every handler it is
        /// passed to.
        /// </summary>
        private readonly Level messageLevel;
        private readonly string message;

        #region Constructeurs
        public ProgressionInformationsEventArgs(Level messageLevel, string message) {
            this.messageLevel = messageLevel;
            this.message = message;
        }
        #endregion

        #region Accesseurs

        public Level MessageLevel { get { return messageLevel; } }
        public string Message { get { return message; } }
        #endregion
    }

    /// <summary>
    /// The sender is given as a plain object and the message data comes in e.
    /// </summary>
    public delegate void ProgressionInformationsHandler(object sender, ProgressionInformationsEventArgs e);
}
