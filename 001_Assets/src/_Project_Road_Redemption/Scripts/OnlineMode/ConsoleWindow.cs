using System;
using System.IO;

namespace Windows
{
	// The dedicated server's console: its log goes to standard output
	public class ConsoleWindow
	{
		public void Initialize()
		{
			StreamWriter standardOutput = new StreamWriter(Console.OpenStandardOutput());
			standardOutput.AutoFlush = true;
			Console.SetOut(standardOutput);
		}

		public void SetTitle(string title)
		{
			try
			{
				Console.Title = title;
			}
			catch (Exception)
			{
				// Not every terminal lets a program set its title
				Console.WriteLine(title);
			}
		}
	}
}
