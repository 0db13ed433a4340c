/*
 * Declares StatusUpdate, a callback that receives an ADS asynchronous operation.
 */
using TCatSysManagerLib;


namespace TwinCAT.BACnet
{
    public delegate void StatusUpdate(Ads.AsynchronousOperation asyncOp);

}
