/*
 * Exception for device errors that can carry the VendorCommandStatus of a failed vendor command
 * and keeps that status across runtime serialization.
 */
using System;
using System.Runtime.Serialization;
using Selnotor.Bdk.VendorInterface;
namespace Selnotor.Bdk
{

    [Serializable()]
    public class BuddyDeviceException : Exception
    {
        public VendorCommandStatus VendorCommandStatus { get; set; }

        public BuddyDeviceException(): base() 
        {
        }

        public BuddyDeviceException(string message) : base(message) { }
        public BuddyDeviceException(string message, Exception inner) : base (message, inner) { }

        /// <summary>
        /// Only this constructor sets VendorCommandStatus; the others leave it at the enum's
        /// default.
        /// </summary>
        public BuddyDeviceException(string message, VendorCommandStatus status) : base(message)
        {
            this.VendorCommandStatus = status;
        }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected BuddyDeviceException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) 
        {
            VendorCommandStatus = (VendorCommandStatus)info.GetValue("VendorCommandStatus", typeof(VendorCommandStatus));
        }

        /// <summary>
        /// Stores the status under the key that the serialization constructor reads back, so both
        /// must use the same name.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("VendorCommandStatus", VendorCommandStatus);
        }
    }
}
