/*
 * Checks every public static string property of Strings: each must return non-empty text, and each
 * whose text holds numbered placeholders must format with enough arguments. Names are collected so
 * one assertion lists all failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using IXVEVO.Mobile.Resource.Properties;
using Xunit;

namespace IXVEVO.Tests
{
    public class StringsTests
    {
        static IEnumerable<PropertyInfo> Entries()
        {
            return typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string));
        }

        [Fact]
        public void EveryEntryHasTextInTheBuiltResources()
        {
            List<string> missing = Entries()
                .Where(p => string.IsNullOrEmpty((string)p.GetValue(null, null)))
                .Select(p => p.Name).ToList();
            Assert.Empty(missing);
        }

        [Fact]
        public void EntriesWithPlaceholdersFormatWithTheArgumentsTheyDeclare()
        {
            List<string> failing = new List<string>();
            foreach (PropertyInfo p in Entries())
            {
                string text = (string)p.GetValue(null, null);
                // Captures the index of each {n} or {n:format} not preceded by another brace; "{1}
                // of {0:N0}" gives 1 and 0.
                List<int> indexes = Regex.Matches(text, @"(?<!\{)\{(\d+)[^{}]*\}").Cast<Match>()
                    .Select(m => int.Parse(m.Groups[1].Value)).ToList();
                if (indexes.Count == 0)
                {
                    continue;
                }
                try
                {
                    // Passes highest index plus one arguments, so indexes 1 and 0 give two; a
                    // FormatException then points at malformed braces, such as one left unclosed.
                    string.Format(text, Enumerable.Repeat((object)"x", indexes.Max() + 1).ToArray());
                }
                catch (FormatException)
                {
                    failing.Add(p.Name);
                }
            }
            Assert.Empty(failing);
        }
    }
}
