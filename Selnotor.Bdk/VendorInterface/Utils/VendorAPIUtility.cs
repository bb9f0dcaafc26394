/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace Selnotor.Bdk.VendorInterface.Utils
{
    public class VendorAPIUtility
    {
    public VendorAPIUtility()
        {
        }
    }
}
