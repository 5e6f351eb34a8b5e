// Stand-in for the host game's core types (logging, numbers, durations, collections, dependency
// injection). Only what the mod, the example and the tests call.
using System;
using System.Collections.Generic;
using Mafi.Core.Entities.Static;

namespace Mafi
{
    public static class Log
    {
        public static void Info(string message)
        {
            Console.WriteLine(message);
        }

        public static void Warning(string message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public readonly struct Fix32
    {
        private readonly int m_value;

        private Fix32(int value)
        {
            m_value = value;
        }

        public static explicit operator Fix32(int value) => new Fix32(value);

        public override string ToString() => m_value.ToString();
    }

    public readonly struct Duration
    {
        public int Seconds { get; }

        public Duration(int seconds)
        {
            Seconds = seconds;
        }

        public static Duration operator *(int factor, Duration duration) => new Duration(factor * duration.Seconds);
    }

    public static class NumberExtensions
    {
        public static Duration Seconds(this int seconds) => new Duration(seconds);

        public static Electricity Kw(this int kw) => new Electricity(kw);
    }

    public readonly struct Option<T>
    {
        public static Option<T> None => default;
    }

    public sealed class VersionSlim
    {
    }

    public sealed class DependencyResolverBuilder
    {
        public DependencyResolver BuildResolver() => new DependencyResolver();
    }

    public sealed class DependencyResolver
    {
        internal DependencyResolver()
        {
        }
    }
}

namespace Mafi.Collections
{
    public class Dict<TKey, TValue> : Dictionary<TKey, TValue>
        where TKey : notnull
    {
    }
}
