/*
 * Holds one name and value pair of strings, set through the two-argument constructor or the public
 * properties.
 */
using Selnotor.SelriNo.Configuration;
using Selnotor.Bdk;
using Selnotor.Bdk.VendorInterface;

namespace Selnotor.SelriNo.Controls
{
    public class DeviceProperty
    {
        #region Constructor

        /// <summary>
        /// Leaves Name and Value null until they are assigned.
        /// </summary>
        public DeviceProperty()
        {

        }

        public DeviceProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        #endregion

        #region Properties

        public string Name { get; set; }

        
        public string Value { get; set; }
        

        #endregion
    }
}
