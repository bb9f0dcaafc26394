/*
 * Callback signature that receives the plugged-in BuddyDevice.
 */
namespace Selnotor.Bdk
{
    public delegate void BuddyDevicePluggedInHandler(BuddyDevice buddyDevice);
}
