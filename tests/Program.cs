// NUnitLite is not served by the package registry here, so this Main runs NUnit's own assembly
// runner over the tests in this exe, prints each failure and returns the number of failures.
using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework.Api;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;

namespace Tests;

public static class Program
{
    public static int Main()
    {
        var runner = new NUnitTestAssemblyRunner(new DefaultTestAssemblyBuilder());
        runner.Load(typeof(Program).Assembly, new Dictionary<string, object>());
        ITestResult result = runner.Run(TestListener.NULL, TestFilter.Empty);
        PrintFailures(result);
        Console.WriteLine($"{result.PassCount} passed, {result.FailCount} failed");
        return result.FailCount;
    }

    private static void PrintFailures(ITestResult result)
    {
        if (!result.HasChildren && result.ResultState.Status == TestStatus.Failed)
            Console.WriteLine($"FAILED {result.FullName}: {result.Message}");
        foreach (ITestResult child in result.Children)
            PrintFailures(child);
    }

    /// <summary>A new empty folder under the system temp folder.</summary>
    public static string NewTempFolder() =>
        Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
}
