/*
 * Callback signature that receives the plugged-out BuddyDevice.
 */
namespace Selnotor.Bdk
{
    public delegate void BuddyDevicePluggedOutHandler(BuddyDevice buddyDevice);
}
