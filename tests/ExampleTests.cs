/*
 * Runs Main on two input lines after the opening frame and captures standard output. Checks the
 * thirty spawn lines, a single cursor lock, three status lines and the last frame's controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ExampleTests
{
	[Fact]
	public void LinesOfStandardInputDriveTheFrames()
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Console.SetIn(new StringReader("click\nw d\n"));
		Example.Main();
		string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(30, lines.Count(l => Regex.IsMatch(l, "^[-0-9.E]+, 5, [-0-9.E]+$")));
		Assert.Single(lines, "Locking cursor");
		Assert.Equal(3, lines.Count(l => l.StartsWith("player ")));
		Assert.Contains("steer 40 motor 1500 brake 0", lines.Last());
	}
}
