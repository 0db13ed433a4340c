/*
 * Internal enum naming three summary or information services, valued 0 to 2.
 */
namespace BACnetExtensionCtrl
{
    enum ServiceType
    {
        GetAlarmSummary,
        GetEventInformation,
        GetEnrollmentSummary,
    };
}
