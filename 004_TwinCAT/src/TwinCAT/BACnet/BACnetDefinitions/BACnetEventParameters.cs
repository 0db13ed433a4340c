/*
 * Plain data structs carrying the parameters of BACnet event algorithms, one struct per algorithm,
 * built from U32 delays and counts, F32 limits and device-property references. The
 * command-failure, floating-limit, out-of-range and unsigned-range structs each start with
 * timeDelay. The two buffer-ready shapes hold notification counts instead.
 */
namespace TwinCAT.BACnet.BACnetDefinitions
{
	using System;
	using U32 = System.UInt32;
	using F32 = System.Single;

	#region Event Algorithm Parameters 
	/////////////////////////////////////////////////////////
	//////////// Event Algorithm Parameters

	public struct EE_Command_Failure
	{
		public U32											timeDelay;
		public BACnetDeviceObjectPropertyReference			feedbackPropertyReference;
	}

	public struct EE_Floating_Limit
	{
		public U32											timeDelay;
		public F32											lowDiffLimit;
		public F32											highDiffLimit;
		public F32											deadband;
		public BACnetDeviceObjectPropertyReference			setpoint_reference;
	}

	public struct EE_Out_of_Range
	{
		public U32											timeDelay;
		public F32											lowLimit;
		public F32											highLimit;
		public F32											deadband;
	}

	public struct EE_buffer_ready
	{
		public U32											notificationThreshold;
		public U32											previousNotificationCount;
	}

	public struct EE_unsigned_range
	{
		public U32											timeDelay;
		public U32											lowLimit;
		public U32											highLimit;
	}

	/// <summary>
	/// Unlike EE_buffer_ready, this struct carries the watched buffer property and the previous and
	/// current notification counts, with no threshold.
	/// </summary>
	public struct Buffer_ready
	{
		public BACnetDeviceObjectPropertyReference			buffer_property;
		public U32											previous_notificaction;
		public U32											current_notificaction;
	}
	#endregion
}
