/*
 * Enumerates supported services with explicit, consecutive values 0 through 39, one per member and
 * no gaps, giving 40 members in all.
 */
namespace BACnetDefinitions
{
   public enum BACnetServicesSupported
    {
        /// <summary>
        /// Each value is fixed by its explicit number, so moving a line or deleting a member does
        /// not renumber the others.
        /// </summary>
        SuppAcknowledgeAlarm = 0,
        SuppConfirmedCOVNotification = 1,
        SuppConfirmedEventNotification= 2,
        SuppGetAlarmSummary= 3,
        SuppGetEnrollmentSummary= 4,
        SuppSubscribeCOV= 5,
        SuppAtomicReadFile= 6,
        SuppAtomicWriteFile= 7,
        SuppAddListElement= 8,
        SuppRemoveListElement= 9,
        SuppCreateObject= 10,
        SuppDeleteObject= 11,
        SuppReadProperty= 12,
        SuppReadPropertyConditional= 13,
        SuppReadPropertyMultiple= 14,
        SuppWriteProperty= 15,
        SuppWritePropertyMultiple= 16,
        SuppDeviceCommunicationControl= 17,
        SuppConfirmedPrivateTransfer= 18,
        SuppConfirmedTextMessage= 19,
        SuppReinitializeDevice= 20,
        SuppVtOpen= 21,
        SuppVtClose= 22,
        SuppVtData= 23,
        SuppAuthenticate= 24,
        SuppRequestKey= 25,
        SuppIAm= 26,
        SuppIHave= 27,
        SuppUnconfirmedCOVNotification= 28,
        SuppUnconfirmedEventNotification= 29,
        SuppUnconfirmedPrivateTransfer= 30,
        SuppUnconfirmedTextMessage= 31,
        SuppTimeSynchronization= 32,
        SuppWhoHas= 33,
        SuppWhoIs= 34,
        SuppReadRange= 35,
        /// <summary>
        /// Values from 36 on continue the same run without gaps, so the last member,
        /// SuppGetEventInformation, is 39 and 40 is the next free value.
        /// </summary>
        SuppUtcTimeSynchronization = 36,
        SuppLifeSafetyOperation = 37,
        SuppSubscribeCOVProperty = 38,
        SuppGetEventInformation = 39, 
    }
}
