/*
 * Checks three services in isolation. For the conversion map it checks the targets and their
 * order, case-insensitive keys and the error on a missing key. For the audit service it checks the
 * report file under ConversionReports. For the preview cache it checks UTF-8 size accounting,
 * eviction of the least recently read page, the per-page size limit and use after Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Document_Viewer.Services;
using NUnit.Framework;

namespace Tests;

public class ServiceTests
{
    [Test]
    public void MapListsTargetsForASourceExtension()
    {
        var map = ConversionMapProvider.GetMap();

        // Is.EqualTo compares the two sequences element by element, so the PDF targets must come
        // in exactly this order.
        Assert.That(map["pdf"].Select(t => t.Extension), Is.EqualTo(new[] { "DOCX", "TXT", "HTML", "PNG", "JPG" }));
        Assert.That(map["docx"].Select(t => t.Extension), Does.Contain("PDF"));
    }

    [Test]
    public void MapIsCaseInsensitiveAndThrowsForAMissingKey()
    {
        var map = ConversionMapProvider.GetMap();

        // Is.SameAs requires the same list object, so "xlsx" and "xls" share one entry and the
        // lookup ignores case.
        Assert.That(map["XlSx"], Is.SameAs(map["xls"]));
        // A source with no entry throws rather than giving an empty list.
        Assert.Throws<KeyNotFoundException>(() => _ = map["pptx"]);
    }

    [Test]
    public async Task AuditWritesAReportOfTheFailures()
    {
        string folder = Program.NewTempFolder();
        var audit = new ConversionAuditService();

        audit.AddFailure("a.rtf", "/in/a.rtf", "/out/a.pdf", "PDF", "disk full");
        await audit.WriteFailureReportAsync(folder);

        Assert.That(audit.HasFailures, Is.True);
        // Single() demands exactly one report file in the folder.
        string report = File.ReadAllText(Directory.GetFiles(Path.Combine(folder, "ConversionReports")).Single());
        Assert.That(report, Does.Contain("File        : a.rtf").And.Contain("Format      : PDF").And.Contain("Reason      : disk full"));
    }

    [Test]
    public async Task AuditWritesNothingWithoutFailures()
    {
        string folder = Program.NewTempFolder();

        await new ConversionAuditService().WriteFailureReportAsync(folder);

        Assert.That(Directory.Exists(Path.Combine(folder, "ConversionReports")), Is.False);
    }

    [Test]
    public void CacheStoresAndReturnsAPage()
    {
        using var cache = new PreviewCacheManager();

        cache.CachePage("a.rtf", "<p>é</p>");

        Assert.That(cache.GetCachedPage("a.rtf"), Is.EqualTo("<p>é</p>"));
        // "<p>é</p>" has 8 characters, but é takes two bytes in UTF-8, so the size counts UTF-8
        // bytes: 9.
        Assert.That(cache.CurrentSizeBytes, Is.EqualTo(9));
        Assert.That(cache.GetCacheStats().EntryCount, Is.EqualTo(1));
        cache.Clear();
        Assert.That(cache.GetCachedPage("a.rtf"), Is.Null);
    }

    [Test]
    public void CacheEvictsTheLeastRecentlyReadPage()
    {
        using var cache = new PreviewCacheManager(100);
        // Four 25-byte pages fill the 100-byte budget exactly. The sleeps keep the access times
        // apart so that the order of recency is unambiguous.
        foreach (string key in new[] { "a", "b", "c", "d" })
        {
            cache.CachePage(key, new string('x', 25));
            Thread.Sleep(20);
        }
        // Reading "a" makes it the most recently read page, so when "e" needs room the oldest
        // untouched page, "b", is the one evicted.
        cache.GetCachedPage("a");
        Thread.Sleep(20);

        cache.CachePage("e", new string('y', 25));

        Assert.That(cache.GetCachedPage("b"), Is.Null);
        Assert.That(new[] { "a", "c", "d", "e" }.Select(cache.GetCachedPage), Has.None.Null);
    }

    [Test]
    public void CacheRefusesAPageOverAQuarterOfItsBudget()
    {
        using var cache = new PreviewCacheManager(100);

        // A quarter of 100 bytes is 25, so this 26-byte page is refused, while the 25-byte pages
        // above were accepted.
        cache.CachePage("big", new string('x', 26));

        Assert.That(cache.GetCachedPage("big"), Is.Null);
    }

    [Test]
    public void CacheThrowsOnceDisposed()
    {
        var cache = new PreviewCacheManager();
        cache.Dispose();

        Assert.Throws<ObjectDisposedException>(() => cache.GetCachedPage("a"));
    }
}
