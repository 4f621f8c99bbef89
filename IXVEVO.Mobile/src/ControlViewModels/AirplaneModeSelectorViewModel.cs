/*
 * Presents airplane mode as a two-item selector of Off and On strings. UpdateAirplaneMode picks
 * the matching item and UpdateIsAirplaneModeEnabled sets IsEnabled, both through UpdateProperties;
 * SelectedValue turns the chosen item back into a bool.
 */
using System.Collections.Generic;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.ControlViewModels
{
    public class AirplaneModeSelectorViewModel : SelectorViewModel
    {
        /// <summary>
        /// True only when the selected item equals Strings.AirplaneModeOn; otherwise false.
        /// </summary>
        public override object SelectedValue { get { return (string)this.SelectedItem == Strings.AirplaneModeOn; } }

        private bool _airplaneMode;
        /// <summary>
        /// Starts true so the selector is enabled before any update arrives.
        /// </summary>
        private bool _isAirplaneModeEnabled = true;

        public AirplaneModeSelectorViewModel()
        {
            var itemsSource = new List<string>();
            itemsSource.Add(Strings.AirplaneModeOff);
            itemsSource.Add(Strings.AirplaneModeOn);
            this.ItemsSource = itemsSource;

            this.UpdateProperties();
        }

        public void UpdateAirplaneMode(bool on)
        {
            _airplaneMode = on;
            this.UpdateProperties();
        }

        public void UpdateIsAirplaneModeEnabled(bool isAirplaneModeEnabled)
        {
            _isAirplaneModeEnabled = isAirplaneModeEnabled;
            this.UpdateProperties();
        }

        private void UpdateProperties()
        {
            this.SelectedItem = _airplaneMode ? Strings.AirplaneModeOn : Strings.AirplaneModeOff;
            this.IsEnabled = _isAirplaneModeEnabled;
        }
    }
}
