/*
 * Reports one object's event state, acknowledged transitions, and per-transition time stamps and
 * priorities.
 */
namespace BACnetDefinitions
{
   public   struct EventInformationResponse
    {
        public BACnetObjectIdentifier objectIdentifier;
        public BACnetEventState eventState;
        public uint ackedTransitions;
        /// <summary>
        /// The three time stamps and the three priorities run in the same order: offNormal, fault,
        /// normal.
        /// </summary>
        public BACnetTimeStamp eventTimeStamp_offNormal;
        public BACnetTimeStamp eventTimeStamp_fault;
        public BACnetTimeStamp eventTimeStamp_normal;
        public BACnetNotifyType notifyType;
        public uint eventEnable;
        public uint eventPriority_offNormal;
        public uint eventPriority_fault;
        public uint eventPriority_normal;
        /// <summary>
        /// A uint, not a bool, so it takes 4 bytes.
        /// </summary>
        public uint bMoreFollows;
    }
}
