using System;

namespace BusinessLogics
{
    public class UpgradeProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Progress of the upgrade, from 0 to 100.
        /// </summary>
        public int Progress { get; set; }
    }
}
