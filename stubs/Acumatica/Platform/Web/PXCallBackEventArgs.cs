// Stand-in for Acumatica: callback arguments a page passes to a control's callback handler.
using System;

namespace PX.Web.UI
{
	public class PXCallBackCommand
	{
		public PXCallBackCommand(string name, string argument)
		{
			Name = name;
			Argument = argument;
		}

		public string Name { get; }
		public string Argument { get; }
	}

	public class PXCallBackEventArgs : EventArgs
	{
		public PXCallBackEventArgs(string commandName, string argument)
		{
			Command = new PXCallBackCommand(commandName, argument);
		}

		public PXCallBackCommand Command { get; }

		public string Result { get; set; }
	}
}
