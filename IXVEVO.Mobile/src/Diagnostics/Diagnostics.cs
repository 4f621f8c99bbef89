/*
 * Offers a lazily built command that asks the user for a .txt destination in a save dialog and, on
 * OK, passes the chosen path to ExportLog. Failures while opening that file are shown in a message
 * box rather than thrown out of the command.
 */
namespace IXVEVO.Mobile.Diagnostics
{
    using IXVEVO.Mobile.Resource.Properties;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;

    internal class Diagnostics
    {
        /// <summary>
        /// Cached command; stays null until ExportDiagnosticsCommand is first read.
        /// </summary>
        private RelayCommand exportDiagnosticsCommand;

        public Diagnostics()
        {
        }

        public ICommand ExportDiagnosticsCommand
        {
            get
            {
                // Created once, so every read returns the same command instance.
                if (this.exportDiagnosticsCommand == null)
                {
                    this.exportDiagnosticsCommand = new RelayCommand(delegate (object param) {
                        this.ExportDiagnostics();
                    });
                }
                return this.exportDiagnosticsCommand;
            }
        }

        private void ExportDiagnostics()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Text Files | *.txt";
            dialog.FilterIndex = 2;
            dialog.RestoreDirectory = true;
            // Any result other than OK, such as cancelling, skips ExportLog entirely.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.ExportLog(dialog.FileName);
            }
        }

        private void ExportLog(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("fileName is null or empty");
            }
            try
            {
                // Constructing the writer creates the file or overwrites an existing one; errors
                // such as a denied path land in the catch below.
                using (new StreamWriter(fileName))
                {
                }
            }
            catch (Exception exception)
            {
                System.Windows.MessageBox.Show(exception.Message);
            }
        }
    }
}
