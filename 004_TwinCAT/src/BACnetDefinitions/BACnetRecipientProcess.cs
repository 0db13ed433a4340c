/*
 * Pairs a recipient with a process identifier as one plain value record.
 */
namespace BACnetDefinitions
{
   public struct BACnetRecipientProcess
     {
        public BACnetRecipient recipient;
        public uint processIdentifier;
    }
}
