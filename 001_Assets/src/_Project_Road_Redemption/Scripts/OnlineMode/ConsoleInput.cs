using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Windows
{
	// Reads the commands typed on the dedicated server's standard input and hands each line to OnInputText on the main thread
	public class ConsoleInput
	{
		public event Action<string> OnInputText;

		const string prompt = "> ";
		readonly ConcurrentQueue<string> typedLines = new ConcurrentQueue<string>();
		Thread readThread;

		public void Update()
		{
			if (readThread == null)
			{
				readThread = new Thread(ReadLines) { IsBackground = true, Name = "ConsoleInput" };
				readThread.Start();
				RedrawInputLine();
			}

			string line;
			while (typedLines.TryDequeue(out line))
			{
				if (OnInputText != null)
				{
					OnInputText(line);
				}
				RedrawInputLine();
			}
		}

		void ReadLines()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				typedLines.Enqueue(line.Trim());
			}
		}

		public void ClearLine()
		{
			Console.Write("\r" + new string(' ', prompt.Length) + "\r");
		}

		public void RedrawInputLine()
		{
			Console.Write(prompt);
		}
	}
}
