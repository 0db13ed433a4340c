/*
 * Builds a SubscribeCOVProperty request whose validFields mask marks which fields are meaningful.
 * Each constructor sets the three required fields, fills unused optionals with defaults and picks
 * the mask that matches the optionals it was given. Lifetime is always 0, and its bit is never set
 * by these constructors.
 */
using System;
using System.Runtime.InteropServices;

namespace TwinCAT.BACnet.BACnetDefinitions
{
    public struct SubscribeCOVPropertyRequest
    {
        /// <summary>
        /// Bit n of this mask lines up with the n-th field declared after it.
        /// </summary>
        public UInt32 validFields;
        public UInt32 subscriberProcessIdentifier;
        public BACnetObjectIdentifier monitoredObjectIdentifier;
        [Optional]
        public bool issueConfirmedNotifications;
        [Optional]
        public UInt32 lifetime;
        public BACnetPropertyReference monitoredPropertyIdentifier;
        [Optional]
        public float covIncrement;

        public SubscribeCOVPropertyRequest(UInt32 subscriberProcessIdentifier, BACnetObjectIdentifier monitoredObjectIdentifier, BACnetPropertyReference monitoredPropertyIdentifier)
        {
            // 19 is 1 + 2 + 16: bits 0, 1 and 4, one for each required field. Comparing the
            // constructors shows bit 2 (4) goes with issueConfirmedNotifications and bit 5 (32)
            // with covIncrement.
            this.validFields = 19;
            this.subscriberProcessIdentifier = subscriberProcessIdentifier;
            this.monitoredObjectIdentifier = monitoredObjectIdentifier;
            this.monitoredPropertyIdentifier = monitoredPropertyIdentifier;

            //Set Optionals to default:
            this.issueConfirmedNotifications = false;
            this.lifetime = 0;
            this.covIncrement = 0;
        }

        public SubscribeCOVPropertyRequest(UInt32 subscriberProcessIdentifier, BACnetObjectIdentifier monitoredObjectIdentifier, BACnetPropertyReference monitoredPropertyIdentifier, bool issueConfirmedNotifications)
        {
            // 23 = 19 + 4, adding issueConfirmedNotifications.
            this.validFields = 23;
            this.subscriberProcessIdentifier = subscriberProcessIdentifier;
            this.monitoredObjectIdentifier = monitoredObjectIdentifier;
            this.monitoredPropertyIdentifier = monitoredPropertyIdentifier;
            
            this.issueConfirmedNotifications = issueConfirmedNotifications;

            //Set Optionals to default:
            this.lifetime = 0;
            this.covIncrement = 0;
        }

        public SubscribeCOVPropertyRequest(UInt32 subscriberProcessIdentifier, BACnetObjectIdentifier monitoredObjectIdentifier, BACnetPropertyReference monitoredPropertyIdentifier, float covIncrement)
        {
            // 51 = 19 + 32, adding covIncrement.
            this.validFields = 51;
            this.subscriberProcessIdentifier = subscriberProcessIdentifier;
            this.monitoredObjectIdentifier = monitoredObjectIdentifier;
            this.monitoredPropertyIdentifier = monitoredPropertyIdentifier;
            
            //Set Optionals to default:
            this.issueConfirmedNotifications = false;
            this.lifetime = 0;
            this.covIncrement = covIncrement;
        }

        public SubscribeCOVPropertyRequest(UInt32 subscriberProcessIdentifier, BACnetObjectIdentifier monitoredObjectIdentifier, BACnetPropertyReference monitoredPropertyIdentifier, bool issueConfirmedNotifications, float covIncrement)
        {
            // 55 = 19 + 4 + 32; bit 3 (8), which would mark lifetime, stays clear even here.
            this.validFields = 55;
            this.subscriberProcessIdentifier = subscriberProcessIdentifier;
            this.monitoredObjectIdentifier = monitoredObjectIdentifier;
            this.monitoredPropertyIdentifier = monitoredPropertyIdentifier;
            
            this.issueConfirmedNotifications = issueConfirmedNotifications;
            this.lifetime = 0;
            this.covIncrement = covIncrement;
        }
    }
}
