/*
 * Drives the enabled state of the cancel-tests button from the test run state. UpdateRunStates
 * stores the state and recomputes, and the button is enabled only while tests are running.
 */
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    public class CancelTestsButtonViewModel : IXVEVO.Mobile.ControlViewModels.ButtonViewModel
    {
        private RunState _state;

        public CancelTestsButtonViewModel()
        {
            Text = IXVEVO.Mobile.Resource.Properties.Strings.DiagnosticTestsCancelTests;
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // Before the first UpdateRunStates call, _state holds RunState's default (zero) value;
            // a value outside these cases leaves IsEnabled unchanged.
            switch (_state)
            {
                case RunState.Running:
                    IsEnabled = true;
                    break;
                case RunState.Stopped:
                case RunState.Cancelling:
                    IsEnabled = false;
                    break;
            }
        }

        public void UpdateRunStates(RunState state)
        {
            _state = state;
            UpdateProperties();
        }
    }
}
