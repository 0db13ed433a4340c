/*
 * Maps numeric result codes of an address change to readable English messages, using a dictionary
 * that the static constructor fills before the first call to getErrorMessage. The codes are byte
 * values like the one CheckChangeAddrResponse copies into Error when a response carries its error
 * flag, so a caller can pass that Error here. Any code not in the table yields the fixed fallback
 * text.
 */
using System.Collections.Generic;

namespace AsiExtensionCtrl
{
   public static class ADSErrorCodes
    {
        /// <summary>
        /// Keyed by result code; entries are added only in the static constructor and afterwards
        /// only read by getErrorMessage.
        /// </summary>
        static Dictionary<uint,string> m_ADSErrCodes ;
        static ADSErrorCodes()
        {
            m_ADSErrCodes = new Dictionary<uint, string>();
            // Code 0 is in the table so a successful result also gets a message instead of the
            // fallback.
            m_ADSErrCodes.Add( 0,"Address modification was successful.");       
            m_ADSErrCodes.Add( 4,"Address modification in this state not allowed.");
            m_ADSErrCodes.Add( 17,"There is no slave with this specified address (old slave-address).");
            m_ADSErrCodes.Add( 34,"Address 0 is currently assigned to another slave!");
            m_ADSErrCodes.Add( 54,"A slave with the address that was specified already exists.");
            m_ADSErrCodes.Add( 71,"After deleting the old address, no slave with address 0 exists.");
            m_ADSErrCodes.Add( 88,"After deleting the old address, an error is generated during reading of the extended ID code 1 of slave 0. Address changes for A/B slaves also require the extended ID code 1.");
            m_ADSErrCodes.Add( 105,"After writing of extended ID code 1, no slave with address 0 exists.");
            m_ADSErrCodes.Add( 107,"After writing of the new address, the slave with the new address is not available during reading of the ID code.");
            m_ADSErrCodes.Add( 108,"After writing of the new address, the slave with the new address is not available during reading of the status.");
            m_ADSErrCodes.Add( 125,"The address could not be saved permanently (non-volatile).");
            m_ADSErrCodes.Add( 126,"The extended ID code of an A/B slave could not be saved permanently (non-volatile).");
            m_ADSErrCodes.Add( 127,"ID code 1 is invalid for A/B slaves.");
            m_ADSErrCodes.Add( 131,"The new address is a B address. If slaves are to be operated in address areas A and B on two parallel addresses (e.g. 10A (10) and 10B (42)), both slaves have to support B addressing. In this case, the parallel A address already contains a slave that does not support B addressing!");
            m_ADSErrCodes.Add( 132,"The new address is a B address. The slave selected with the old address is not an A/B slave, i.e. it does not support the B addresses (33 to 63).");
            m_ADSErrCodes.Add( 133,"The new address is an A address. Slave is not an A/B slave: the associated B slave for the new address exists.");
        }
        /// <summary>
        /// Looks the code up with the indexer; an absent key throws KeyNotFoundException, which the
        /// catch turns into the fallback string, so every uint gets some message. Example: 54
        /// returns the duplicate-address text, 55 returns the fallback.
        /// </summary>
        public static string getErrorMessage(uint errCode)
        {
            try
            {
                return m_ADSErrCodes[errCode];
            }
            catch
            {
                return "Unkown Error.";
            }
        }
    }
}
