/*
 * Structs for the enrollment-summary and event-information services: the filter criteria of an
 * enrollment summary request, one entry of its response and one event-information entry. The
 * criteria and response structs carry a U32 validFields word beside their typed BACnet fields.
 */
namespace TwinCAT.BACnet.BACnetDefinitions
{
	using System;
	using U32 = System.UInt32;

	public struct EnrollementSummaryCriteria
	{
		public U32									validFields;
		public BACnetAckFilter						acknowledgment;
		public BACnetRecipientProcess				recipientProcess;
		public BACnetEventStateFilter				eventStateFilter;
		public BACnetEventTypeFilter				eventTypeFilter;
		public U32									minPriority;
		public U32									maxPriority;
		public U32									notificationClassFilter;

	}

	public struct EnrollmentSummaryResponse
	{
		public U32									validFields;
		public BACnetObjectIdentifier				objectIdentifier;
		public BACnetEventState						eventState;
		public BACnetEventType						eventType;
		public U32									priority;
		public U32									notificationClass;
	}

	/// <summary>
	/// Timestamps and priorities each come as three fields in offNormal, fault, normal order.
	/// bMoreFollows is a U32, not a bool.
	/// </summary>
	public struct EventInformationResponse
	{
		public BACnetObjectIdentifier				objectIdentifier;
		public BACnetEventState						eventState;
		public U32									ackedTransitions;
		public BACnetTimeStamp						eventTimeStamp_offNormal;
		public BACnetTimeStamp						eventTimeStamp_fault;
		public BACnetTimeStamp						eventTimeStamp_normal;
		public BACnetNotifyType						notifyType;
		public U32									eventEnable;
		public U32									eventPriority_offNormal;
		public U32									eventPriority_fault;
		public U32									eventPriority_normal;
		public U32									bMoreFollows;
	}
}
