/*
 * Checks the console plug-in's licence, store listing, purchase, help UI and people-picker calls
 * against a native side that answers as an unpaid store for one signed-in user. Results are read
 * from the callbacks these calls take, and the asserts that follow at once show the callbacks have
 * run by the time each call returns. Licence, listing and people-list objects are disposed by the
 * tests themselves once read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConsoleUtils;
using UnityAOT;
using Xunit;

// ConsoleUtils, the console's system and store plug-in, over the stand-in of its native library
// (stubs/native/ConsoleUtils.c): a console with one signed-in user whose store answers unpaid.
public class ConsoleUtilsTests
{
    // The stand-in console's one signed-in user.
    const int SignedInUser = 1;

    [Fact]
    public void LicenceIsATrialWithNoActiveProductLicence()
    {
        // The real and the simulator licences are checked in one loop, so both must report the
        // same trial state.
        foreach (LicenseInformation licence in new[] { CurrentApp.LicenseInformation, CurrentAppSimulator.LicenseInformation })
        {
            Assert.True(licence.IsTrial);
            Assert.True(licence.IsActive);
            Assert.True(licence.ExpirationDate > DateTime.UtcNow);
            // The product licence count is unsigned: two products, and neither is active because
            // nothing was bought.
            Assert.Equal(2u, licence.ProductLicenses.Length);
            Assert.DoesNotContain(licence.ProductLicenses, entry => entry.Value.IsActive);
            licence.Dispose();
        }
    }

    [Fact]
    public void ListingCallsBackWithNamesAndPrices()
    {
        ListingInformation listing = null;
        int calls = 0;
        CurrentApp.LoadListingInformationAsync((info, op) => { listing = info; calls++; });
        // The callback has already run when the call returns, so no frames or waiting are needed
        // before reading listing.
        Assert.Equal(1, calls);
        Assert.Equal("Stand-in App", listing.Name);
        Assert.Equal("US", listing.CurrentMarket);
        Assert.Equal("$9.99", listing.FormattedPrice);
        // Products are listed in key order, extra_levels before soundtrack, and Lookup finds each
        // one by its key.
        Assert.Equal(new[] { "extra_levels", "soundtrack" }, listing.ProductListings.Select(entry => entry.Key));
        Assert.Equal("Soundtrack", listing.ProductListings.Lookup("soundtrack").Name);
        Assert.Equal("$2.99", listing.ProductListings.Lookup("extra_levels").FormattedPrice);
        listing.Dispose();
    }

    [Fact]
    public void PurchaseAndReceiptRequestsCompleteWithoutAPurchase()
    {
        var receipts = new List<string>();
        GetStringAsyncOp.GetStringAsyncCallback record = (receipt, op) => receipts.Add(receipt);
        // The purchase operation is already Completed on return, and the same callback records all
        // three requests.
        Assert.Equal(AsyncStatus.Completed, CurrentApp.RequestAppPurchaseAsync(true, record).Status);
        CurrentApp.RequestProductPurchaseAsync("extra_levels", true, record);
        CurrentApp.GetAppReceiptAsync(record);
        // Each callback gets a null receipt, and the licence read afterwards is still a trial with
        // extra_levels inactive.
        Assert.Equal(new string[] { null, null, null }, receipts);
        using (LicenseInformation licence = CurrentApp.LicenseInformation)
        {
            Assert.True(licence.IsTrial);
            Assert.False(licence.ProductLicenses.Lookup("extra_levels").IsActive);
        }
    }

    [Fact]
    public void SystemUICallsBackOnceAndLogsACallbackThatThrows()
    {
        var statuses = new List<AsyncStatus>();
        Help.ShowHelp(SignedInUser, (status, op) => statuses.Add(status));
        Help.ShowForError("saving", 0x80004005, (status, op) => statuses.Add(status));
        Assert.Equal(new[] { AsyncStatus.Completed, AsyncStatus.Completed }, statuses);

        // Console.Error is swapped for a StringWriter so the message of the throwing callback can
        // be checked. It is put back in finally so later output goes to the real stream even if
        // the call throws.
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            Help.ShowHelp(SignedInUser, (status, op) => { throw new InvalidOperationException("callback failed"); });
        }
        finally
        {
            Console.SetError(error);
        }
        // The exception from the callback is written to the error stream and not passed on to the
        // caller.
        Assert.Contains("callback failed", log.ToString());
        // After a callback has thrown, ShowHelp still calls back, which brings the count from two
        // to three.
        Help.ShowHelp(SignedInUser, (status, op) => statuses.Add(status));
        Assert.Equal(3, statuses.Count);
    }

    [Fact]
    public void UIForAUserWhoIsNotSignedInFailsAtOnce()
    {
        var statuses = new List<AsyncStatus>();
        // SignedInUser + 1 is not signed in, so the callback gets Error before the call returns
        // and the operation is already complete.
        ActionAsyncOp op = Help.ShowHelp(SignedInUser + 1, (status, o) => statuses.Add(status));
        Assert.Equal(new[] { AsyncStatus.Error }, statuses);
        Assert.True(op.IsComplete);
    }

    [Fact]
    public void PeopleListReadsItsLengthAndNames()
    {
        IntPtr picked = IntPtr.Zero;
        // The callback keeps the list pointer it is handed, and PeopleList then reads that pointer
        // inside the using block.
        ConsoleUtilsPlugin.ShowPeoplePickerUIAsync((uint)SignedInUser, "Invite", new[] { "1001", "1002", "1003" }, 3,
            new[] { "1002" }, 1, 2, 3, (result, list, userData) => picked = list, IntPtr.Zero);
        using (var people = new PeopleList(picked))
        {
            Assert.Equal(2u, people.Length);
            // Enumerating the list gives two ids in this order: "1002" first, then "1001".
            Assert.Equal(new[] { "1002", "1001" }, people);
        }
    }
}
