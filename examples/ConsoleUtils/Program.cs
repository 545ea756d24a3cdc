// The console plug-in example: calls ConsoleUtils (the console's system and store plug-in) as the console
// build would, over the stand-in of its native library (stubs/native/ConsoleUtils.c, libConsoleUtils.so next
// to the assemblies). It reads the store licence, loads the listing, requests a product purchase and shows
// help for the signed-in user, printing each answer as its callback gives it. The stand-in answers unpaid:
// a trial, no active product licence, a purchase that completes without a purchase or receipt. Its callbacks
// run within the start call, so each answer is printed before the next request.
using System;
using ConsoleUtils;
using UnityAOT;

public static class ConsoleUtilsExample
{
    // The stand-in console's one signed-in user.
    const int SignedInUser = 1;

    public static int Main()
    {
        using (LicenseInformation licence = CurrentApp.LicenseInformation)
        {
            Console.WriteLine("[licence] trial: " + licence.IsTrial + ", active: " + licence.IsActive + ", until " + licence.ExpirationDate.ToString("u"));
            foreach (var product in licence.ProductLicenses)
                Console.WriteLine("[licence] " + product.Key + " active: " + product.Value.IsActive);
        }
        CurrentApp.LoadListingInformationAsync((listing, op) =>
        {
            Console.WriteLine("[listing] " + op.Status + ": " + listing.Name + ", " + listing.FormattedPrice + " in " + listing.CurrentMarket);
            foreach (var product in listing.ProductListings)
                Console.WriteLine("[listing] " + product.Key + ": " + product.Value.Name + ", " + product.Value.FormattedPrice);
            listing.Dispose();
        });
        CurrentApp.RequestProductPurchaseAsync("extra_levels", true, (receipt, op) =>
            Console.WriteLine("[purchase] extra_levels " + op.Status + ", receipt: " + (receipt ?? "none")));
        using (LicenseInformation licence = CurrentApp.LicenseInformation)
            Console.WriteLine("[licence] extra_levels active: " + licence.ProductLicenses.Lookup("extra_levels").IsActive);
        Help.ShowHelp(SignedInUser, (status, op) => Console.WriteLine("[help] user " + SignedInUser + ": " + status));
        return 0;
    }
}
