// The start: `dotnet run --project host -- [--seed N] [--device MODEL] [--data DIR]` loads MainMenu and reads
// commands, one a line, from standard input.
using System;
using System.Globalization;

static class Program
{
	static int Main(string[] args)
	{
		int seed = 1;
		string device = "Android phone";
		string data = "data";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--seed": seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
				case "--device": device = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				default: Console.Error.WriteLine("usage: host [--seed N] [--device MODEL] [--data DIR]"); return 2;
			}
		}
		Runner runner = new Runner(seed, device, data, Console.WriteLine);
		runner.Start();
		string line;
		while (!runner.Quit && (line = Console.ReadLine()) != null)
			runner.Execute(line);
		return 0;
	}
}
