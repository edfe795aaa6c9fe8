using System.Collections.Generic;

namespace Evroren.Base.Sys
{
	/// <summary>
	/// The status text shown while the program works (on the splash screen). PushMessage keeps
	/// the current text, PopMessage brings it back; an unbalanced pop leaves an empty text.
	/// </summary>
	public class Status
	{
		static readonly Status instance = new Status();
		public static Status Instance
		{
			get { return instance; }
		}

		Stack<string> saved = new Stack<string>();
		string message = "";

		public string Message
		{
			get { return message; }
			set
			{
				message = value ?? "";
				// Shown on the splash screen when one is open.
				Gui.SplashScreen.ShowStatus(message);
			}
		}

		public void PushMessage()
		{
			saved.Push(message);
		}

		public void PopMessage()
		{
			Message = saved.Count > 0 ? saved.Pop() : "";
		}
	}
}
