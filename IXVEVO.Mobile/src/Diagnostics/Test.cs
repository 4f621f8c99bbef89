/*
 * Base class for diagnostic tests, with a bindable state, a state text derived from it and a
 * results buffer. Subclasses override Label and Run. Their Run calls base.Run first to get a fresh
 * buffer and enter Running, then appends text and sets Passed or Failed.
 */
using System;
using System.Text;

using IXVEVO.Mobile.Helper;
using IXVEVO.Mobile.Resource.Properties;

namespace IXVEVO.Mobile.Diagnostics
{
    public abstract class Test : ViewModelBase
    {
        public enum TestState { NotRun = 0, Running = 1, Passed = 2, Failed = 3 };

        /// <summary>
        /// State still holds its default NotRun here, so the buffer starts with the not-run text.
        /// </summary>
        public Test()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.StateDescription);
            TestResults = sb;
        }

        public virtual string Label
        {
            get { return string.Empty; }
        }

        protected StringBuilder testResults;

        public virtual StringBuilder TestResults
        {
            get { return this.testResults; }

            // The builder is compared by reference, so appending to the current one raises no
            // notification. Only assigning a new builder, as Run does, raises one.
            set
            {
                if (this.testResults != value)
                {
                    this.testResults = value;
                    OnPropertyChanged("TestResults");
                }
            }
        }

        private TestState state;

        public virtual TestState State
        {
            get
            {
                return this.state;
            }

            // Also announces StateDescription, which is derived from State and has no setter of
            // its own.
            set
            {
                if (this.state != value)
                {
                    this.state = value;
                    OnPropertyChanged("State");
                    OnPropertyChanged("StateDescription");
                }
            }
        }

        public string StateDescription
        {
            get
            {
                string answer = String.Empty;

                if (State == TestState.Failed)
                {
                    answer = Strings.TestFailed;
                }
                else if (State == TestState.NotRun)
                {
                    answer = Strings.TestNotRun;
                }
                else if (State == TestState.Passed)
                {
                    answer = Strings.TestPassed;
                }
                else if (State == TestState.Running)
                {
                    answer = Strings.TestRunning;
                }

                return answer;
            }
        }

        public virtual void Run()
        {
            TestResults = new StringBuilder();
            State = TestState.Running;
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Cancel()
        {
        }
    }
}
