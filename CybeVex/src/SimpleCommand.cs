/*
 * A command whose only effect is a fixed message box.
 */
using System.Windows;

namespace CybeVex
{
	public sealed class SimpleCommand : CommandBase
	{
		protected override void ExecuteInternal(object parameter)
		{
			MessageBox.Show("Simple Command Called");
		}
	}
}
