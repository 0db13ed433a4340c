/*
 * Converts an object to a byte array and back from one.
 */
namespace BACnetExtensionCtrl.ExtentionHelper
{
    public interface IListSerializable
    {
        byte[] GetStreamData();
        bool SetStreamData(byte[] data);

    }

}
