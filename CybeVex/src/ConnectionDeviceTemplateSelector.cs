/*
 * Chooses the data template that shows a network device from the device's Type. WPF calls
 * SelectTemplate for each item, and the method looks up a keyed DataTemplate in the resources
 * reachable from the container. Each listed device type has its own resource key, and any other
 * type uses the LAN template.
 */
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Devices;

namespace CybeVex
{
    public class ConnectionDeviceTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var template = default(DataTemplate);

            var element = container as FrameworkElement;

            // If the container is not a FrameworkElement or the item is not a Device, nothing is
            // looked up and the method returns null.
            if (element != null && item != null && item is Device)
            {
                var device = item as Device;

                switch (device.Type)
                {
                    case DeviceType.Lan:
                        // FindResource throws when the key is not in the element's resource scope,
                        // so each key used here must be defined in XAML.
                        template = element.FindResource("deviceTypeLanTemplate") as DataTemplate;
                        break;

                    case DeviceType.Bluetooth:
                        template = element.FindResource("deviceTypeBluetoothTemplate") as DataTemplate;
                        break;

                    case DeviceType.Wimax:
                        template = element.FindResource("deviceTypeWimaxTemplate") as DataTemplate;
                        break;

                    case DeviceType.Wlan:
                        template = element.FindResource("deviceTypeWlanTemplate") as DataTemplate;
                        break;

                    case DeviceType.Wwan:
                        template = element.FindResource("deviceTypeWwanTemplate") as DataTemplate;
                        break;

                    case DeviceType.Vpn:
                        template = element.FindResource("deviceTypeVpnTemplate") as DataTemplate;
                        break;

                    case DeviceType.HotSpot:
                        template = element.FindResource("deviceTypeHotSpotTemplate") as DataTemplate;
                        break;

                    case DeviceType.WiGig:
                        template = element.FindResource("deviceTypeWiGigTemplate") as DataTemplate;
                        break;

                    // Any other DeviceType value is shown with the LAN template, so such a device
                    // still gets a template.
                    default:
                        template = element.FindResource("deviceTypeLanTemplate") as DataTemplate;
                        break;
                }

            }

            return template;
        }
    }
}
