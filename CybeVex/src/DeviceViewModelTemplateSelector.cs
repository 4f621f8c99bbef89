/*
 * Chooses the data template for a device view model from its exact runtime class. It uses the same
 * resource keys as the selector for Device items, so both share one set of templates. An item of
 * any other class, or a container that is not a FrameworkElement, gets null.
 */
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.DeviceViewModels;

namespace CybeVex
{
    public class DeviceViewModelTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var template = default(DataTemplate);

            var element = container as FrameworkElement;

            if (element != null && item != null)
            {
                var type = item.GetType();
                // The check compares exact types, so a class derived from one of these view models
                // matches no branch and gets null.
                if (type == typeof(LanControlViewModel))
                {
                    // FindResource throws if this key is missing from the element's resource
                    // scope.
                    template = element.FindResource("deviceTypeLanTemplate") as DataTemplate;
                }
                else if (type == typeof(BluetoothControlViewModel))
                {
                    template = element.FindResource("deviceTypeBluetoothTemplate") as DataTemplate;
                }
                else if (type == typeof(WimaxControlViewModel))
                {
                    template = element.FindResource("deviceTypeWimaxTemplate") as DataTemplate;
                }
                else if (type == typeof(WlanControlViewModel))
                {
                    template = element.FindResource("deviceTypeWlanTemplate") as DataTemplate;
                }
                else if (type == typeof(WwanControlViewModel))
                {
                    template = element.FindResource("deviceTypeWwanTemplate") as DataTemplate;
                }
                else if (type == typeof(VpnControlViewModel))
                {
                    template = element.FindResource("deviceTypeVpnTemplate") as DataTemplate;
                }
                else if (type == typeof(HotSpotControlViewModel))
                {
                    template = element.FindResource("deviceTypeHotSpotTemplate") as DataTemplate;
                }
                else if (type == typeof(WiGigControlViewModel))
                {
                    // There is no final else, so an unmatched item gets null rather than the LAN
                    // template the Device selector falls back to.
                    template = element.FindResource("deviceTypeWiGigTemplate") as DataTemplate;
                }
            }

            return template;
        }
    }
}
