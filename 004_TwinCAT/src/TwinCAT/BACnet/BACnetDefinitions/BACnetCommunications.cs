namespace TwinCAT.BACnet.BACnetDefinitions
{
	using System;
	using System.Runtime.InteropServices;
	using U32 = System.UInt32;
	using U16 = System.UInt16;

	public enum ClientSTMState : int
	{
		Init = 0,
		Connecting,
		WaitingForConnection,
		RequestDeviceInformation,
		Complete
	}

	public struct ClientStatistics
	{
	
		/// <summary>
		/// Per-client figures shown in the statistics view. The StatisticsWarning attribute gives
		/// the expected value for a field: "Complete" for the state, 0 for the failure counters.
		/// </summary>
		public U32							instanceNumber;									//The instance number of this client
		public IpEntry						ipAddr;
		public U16	 						udpPort;
		/// <summary>
		/// Zero means unknown or the local segment, so it cannot be used as a real remote network
		/// number.
		/// </summary>
		public U16							networkNumber;									/// <summary>"Network number of the Device (use the Who-Is-Router-To-Network service to determine), Value '0' indicates 'unknown/this segment'."</summary>
		public U32							isReachable;									//Indicates if a client is reachable or not

		/// <summary>
		/// This field has no access modifier, so it is private, unlike the other fields.
		/// </summary>
		[StatisticsWarning("Complete")]
		ClientSTMState						clientState;									//The current state of the state-machine of client
		public U32							nOpenRequests;									//Number of active open requests that have been sent
		public U32							nFreeOpenRequestData;							//The number of open requests that are not in use
		public U32 							nRequestRetries;								//Number of performed request retries
		public U32							nRequestTimeOuts;								//Number of performed Request Time Outs
		public U32							nCyclicCovRequests;								//Number of cyclic COV requests that have been sent
		public U32							nCyclicCovPendingCounter;						//Number of pending changes since the last acknowledged cyclic COV messages
		[StatisticsWarning("0")]
		public U32							nFailedCovRequests;								//Number of COV requests that were not confirmed
		public U32							nCyclicReadPollingRequests;						//Number of read polling requests made
		[StatisticsWarning("0")]
		public U32							nFailedReadRequests;							//Number of read request that were not confirmed
		public U32							nCyclicWriteRequests;							//Number of write data was issued
		[StatisticsWarning("0")]
		public U32							nFailedWriteRequests;							//Number of write requests that were not confirmed

	}

	public enum CovCriteriaChoice : int
	{
		bitmask = 0,
		referencedPropertyIncrement
	}
	public struct CreateObjectCfg
	{
		public BACnetObjectType				objType;
		public BACnetObjectIdentifier		objId;
		public bool							isRemoteObj;
		/// <summary>
		/// Keeps the field layout; it holds no configuration data.
		/// </summary>
		public U32							reserved;
	}
	/// <summary>
	/// The values are given explicitly because they are stored or exchanged as numbers.
	/// </summary>
	public enum DataRequestModeType : int
	{
		ReadProperty = 0,
		COV = 1,
		ReadPropertyMultiple = 2
	}

	public struct BACnetSessionKey
	{
		/// <summary>
		/// Marshalled inline as exactly 8 bytes; an array of any other length does not match this
		/// layout.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
		public byte[]							sessionKey;
		public BACnetAddress					peerAddress;
	}
}
