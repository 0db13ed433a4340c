// Stand-in for TwinCAT.Ads: the exceptions the ADS client raises.
using System;

namespace TwinCAT.Ads
{
    public class AdsException : Exception
    {
        public AdsException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An ADS call that the router or the device answered with an error code.
    /// </summary>
    public class AdsErrorException : AdsException
    {
        public AdsErrorException(AdsErrorCode errorCode)
            : base(string.Format("Ads-Error 0x{0:X} : {1}", (int)errorCode, errorCode))
        {
            ErrorCode = errorCode;
        }

        public AdsErrorCode ErrorCode { get; private set; }
    }
}
