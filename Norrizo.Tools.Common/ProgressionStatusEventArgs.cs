/*
 * Carries a progress percentage and an arbitrary user-state object as read-only event data, with a
 * matching handler delegate.
 */
using System;

namespace Norrizo.Tools.Common {
    public class ProgressionStatusEventArgs : EventArgs {
        private readonly int progressPercentage;
        private readonly object args;

        #region Constructeurs
        /// <summary>
        /// No range check is done: the percentage is stored as given and args may be null.
        /// </summary>
        public ProgressionStatusEventArgs(int progressPercentage, object args) {
            this.progressPercentage = progressPercentage;
            this.args = args;
        }
        #endregion

        #region Accesseurs
        public int ProgressPercentage { get { return progressPercentage; } }
        public object ProgressUserState { get { return args; } }

        #endregion
    }


    public delegate void ProgressionStatusHandler(object sender, ProgressionStatusEventArgs e);
}
