/*
 * Drives the enabled state of the test-details button from the test run state. UpdateRunState
 * stores the state and recomputes, and the button is enabled only once the run has stopped.
 */
using IXVEVO.Mobile.Resource.Properties;


namespace IXVEVO.Mobile.Diagnostics
{
    public class DetailsTestsButtonViewModel : IXVEVO.Mobile.ControlViewModels.ButtonViewModel
    {
        private RunState _state;

        public DetailsTestsButtonViewModel()
        {
            Text = IXVEVO.Mobile.Resource.Properties.Strings.DiagnosticTestsDetails;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // Before the first UpdateRunState call, _state holds RunState's default (zero) value;
            // unlisted values leave IsEnabled unchanged.
            switch (_state)
            {
                case RunState.Stopped:
                    IsEnabled = true;
                    break;
                case RunState.Running:
                case RunState.Cancelling:
                    IsEnabled = false;
                    break;
            }
        }

        public void UpdateRunState(RunState state)
        {
            _state = state;
            UpdateProperties();
        }
    }
}
