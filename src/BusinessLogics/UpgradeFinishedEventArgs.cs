/*
 * Reports whether the upgrade poll ended with the camera at exactly 100.
 */
using System;

namespace BusinessLogics
{
    public class UpgradeFinishedEventArgs : EventArgs
    {
        public bool IsFinishedSuccessfully { get; set; }
    }
}
