using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene and the input are the engine's global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's frames and returns what they print.</summary>
public static class Scene
{
	public static GameObject Bike => GameObject.FindWithTag("Player");

	public static string Run(params string[] lines)
	{
		Example.Build();
		return string.Concat(Array.ConvertAll(lines, Frame));
	}

	public static string Frame(string line)
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Example.Frame(line);
		return output.ToString();
	}

	public static T Part<T>(string path) where T : Component => (T)Bike.transform.Find(path).GetComponent(typeof(T));

	public static void AssertAngles(Vector3 expected, Vector3 actual)
	{
		Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(expected.x, actual.x)) + Mathf.Abs(Mathf.DeltaAngle(expected.y, actual.y)) + Mathf.Abs(Mathf.DeltaAngle(expected.z, actual.z)), 0, 0.01F);
	}
}
