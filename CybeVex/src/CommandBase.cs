/*
 * Base for WPF commands: CanExecute and Execute pass through to virtual hooks that subclasses
 * override, and CanExecuteChanged relies on CommandManager.RequerySuggested.
 */
using System;
using System.Windows.Input;

namespace CybeVex
{
	public abstract class CommandBase : ICommand
	{
		public bool CanExecute(object parameter)
		{
			return this.CanExecuteInternal(parameter);
		}

		public event System.EventHandler CanExecuteChanged
		{
			add     { CommandManager.RequerySuggested += value; }
			remove  { CommandManager.RequerySuggested -= value; }
		}

		public void Execute(object parameter)
		{
			this.ExecuteInternal(parameter);
		}

		protected virtual void ExecuteInternal(object parameter)
		{
		}

		/// <summary>
		/// Without an override, a command is always enabled.
		/// </summary>
		protected virtual bool CanExecuteInternal(object parameter)
		{
			return true;
		}
	}
}
