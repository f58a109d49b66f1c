/*
 * Gives the tests one shared way to drive a match: a seeded start, time counted in fixed 0.02 s
 * frames, lookups of the ball and rods, reflection into non-public fields, captured console text
 * and asserts with a tolerance. The tests in the assembly run one at a time because they all drive
 * one host and share the console and static game data.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared steps: tables built by the example's scenes, seconds of frames, and the private state read.
static class Game
{
    public static void Table(string blue = "Player", string red = "Monaco", float minutes = 1f)
    {
        // A fixed seed makes the random draws repeat, so the timed asserts see the same match on
        // every run.
        UnityEngine.Random.InitState(7);
        Assert.True(Match.Start(blue, red, "Lobby", minutes));
    }

    public static ClassicBall Ball => Match.Find<ClassicBall>("MainBall");

    public static ClassicRodMover Rod(string tag) => GameObject.FindWithTag(tag).GetComponent<ClassicRodMover>();

    /// <summary>
    /// Stick and Target read the rod's fields by name through Get, so they work whether those
    /// fields are private or public.
    /// </summary>
    public static float Stick(string tag) => Get<float>(Rod(tag), "stickX");

    public static float Target(string tag) => Get<float>(Rod(tag), "targetZtrans");

    // The signed turn about world z, in degrees.
    public static float Turn(Transform turned)
    {
        // ToAngleAxis gives a non-negative angle and a unit axis, and scaling by axis.z signs it,
        // so a 12.5° turn about -z reads -12.5. The result is a plain angle only for turns about z
        // alone.
        turned.rotation.ToAngleAxis(out float angle, out Vector3 axis);
        return angle * axis.z;
    }

    /// <summary>
    /// One frame is 0.02 s, so 0.9 s is 45 frames; rounding instead of truncating keeps a float
    /// quotient that lands just under a whole number from losing a frame.
    /// </summary>
    public static void Seconds(float seconds) => UnityHost.Frames((int)Math.Round(seconds / 0.02f));

    public static void Place(Vector3 position, Vector3 velocity)
    {
        Ball.transform.position = position;
        Ball.GetComponent<Rigidbody>().velocity = velocity;
    }

    public static T Get<T>(object owner, string field)
    {
        // Walks up the base types because DeclaredOnly, which is needed to reach a base class's
        // private fields, finds only the fields declared on the type in hand. An unknown name
        // throws ArgumentException, and a field of another type fails the cast.
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (info != null)
                return (T)info.GetValue(owner);
        }
        throw new ArgumentException(field);
    }

    public static string Output(Action action)
    {
        (TextWriter console, TextWriter errors) = (Console.Out, Console.Error);
        // Both streams go to one writer, so the result holds normal and error text in the order it
        // was written; the finally restores both streams even when the action throws, and the
        // exception then passes on.
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        Console.SetError(captured);
        try { action(); } finally { Console.SetOut(console); Console.SetError(errors); }
        return captured.ToString();
    }

    public static void Near(float expected, float actual, float tolerance = 0.01f) =>
        Assert.True(Math.Abs(expected - actual) <= tolerance, $"expected {expected}, got {actual}");

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");

    public static void Between(float min, float max, float actual) =>
        Assert.True(actual >= min && actual <= max, $"{actual} not in [{min}, {max}]");
}
