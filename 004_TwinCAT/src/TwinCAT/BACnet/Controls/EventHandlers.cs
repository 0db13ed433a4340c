/*
 * Declares callbacks carrying a DateTime or ThreeState value, and that three-valued enum.
 */
using System;

namespace TwinCAT.BACnet.Controls
{
    public delegate void DateTimeUpdate(DateTime state);
    public delegate void ThreeStateUpdate(ThreeState state);

    public enum ThreeState
    {
        On=0,
        Off=1,
        Inactive=2,
    };   
}
