using System;

namespace Norrizo.Tools.Common {
    /// <summary>
    /// Event data that carries only an untyped payload and no percentage.
    /// </summary>
    public class ProgressionInformationsEventArgs : EventArgs {
        private readonly object args;

        #region Constructeurs
        public ProgressionInformationsEventArgs(object args) {
            this.args = args;
        }
        #endregion

        #region Accesseurs

        /// <summary>
        /// Returns the object given to the constructor unchanged, which may be null.
        /// </summary>
        public object InformationsUserState { get { return args; } }
        #endregion
    }

    public delegate void ProgressionInformationsHandler(object sender, ProgressionInformationsEventArgs e);
}
