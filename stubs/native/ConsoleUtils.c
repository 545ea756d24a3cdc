/* Stand-in of the console's native ConsoleUtils library, for machines without the console. Built by
 * stubs/Stubs.csproj into libConsoleUtils.so, which DllImport("ConsoleUtils") loads; it exports every entry
 * point that ConsoleUtils declares, with the same signatures (strings are UTF-16, as the managed side
 * marshals them; a managed bool is a 4-byte int unless marked I1).
 * It answers as a console with one signed-in user (user id 1) would: system UI calls for that user report
 * success through their callback, calls for any other user do not start; the console is online; ids are
 * fixed strings of the stand-in. Callbacks run from within the start call.
 * The store (CurrentApp) and its simulator (CurrentAppSimulator) each answer unpaid: the app licence is a
 * trial that ends 30 days after the library is loaded, no product licence is active, purchase requests
 * complete without a purchase and without a receipt, receipt requests without a receipt; the listing lists
 * two products with names and prices of its own. Nothing here marks anything paid.
 * Maps, their iterators and entries, and people lists are handles that their Dispose frees; a handle of the
 * wrong kind is reported on standard error and aborts, as it would corrupt a real library's memory. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <uchar.h>

#define EXPORT __attribute__((visibility("default")))
#define S_OK 0u
#define ASYNC_COMPLETED 1u
#define SIGNED_IN_USER 1
#define ONLINE 2
#define PRODUCT_COUNT 2

typedef void (*ActionCallback)(uint32_t result, uint32_t status, void *userData);
typedef void (*StringCallback)(uint32_t result, const char16_t *lresult, void *userData);
typedef void (*ObjectCallback)(uint32_t result, void *lresult, void *userData);
typedef void (*SnapCallback)(uint32_t result, uint8_t lresult, void *userData);
typedef void (*OnlineStateCallback)(int32_t state);
typedef void (*BandwidthCallback)(float uploadBPS, float downloadBPS);

typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } Guid;

enum Tag { LICENSE = 0x4c494331, LISTING, PRODUCT_LICENSE, PRODUCT_LISTING, LICENSE_MAP, LISTING_MAP,
    LICENSE_ITERATOR, LISTING_ITERATOR, LICENSE_PAIR, LISTING_PAIR, PEOPLE_LIST };

struct Store;

/* Every handle starts with its tag. */
typedef struct { enum Tag tag; struct Store *store; uint32_t index; } Handle;

typedef struct Store {
    Handle license, listing;
    Handle productLicenses[PRODUCT_COUNT], productListings[PRODUCT_COUNT];
    const char16_t *linkUri;
    Guid appId;
    uint64_t trialEnd;
} Store;

typedef struct { enum Tag tag; uint32_t length; char16_t **names; } PeopleList;

static const char16_t *const productIds[PRODUCT_COUNT] = { u"extra_levels", u"soundtrack" };
static const char16_t *const productNames[PRODUCT_COUNT] = { u"Extra Levels", u"Soundtrack" };
static const char16_t *const productPrices[PRODUCT_COUNT] = { u"$2.99", u"$4.99" };

static Store app = { .linkUri = u"https://store.invalid/app/stand-in",
    .appId = { 0x5354414e, 0x4449, 0x4e41, { 0x50, 0x50, 0, 0, 0, 0, 0, 1 } } };
static Store simulator = { .linkUri = u"https://store.invalid/simulator/stand-in",
    .appId = { 0x5354414e, 0x4449, 0x4e53, { 0x49, 0x4d, 0, 0, 0, 0, 0, 1 } } };

#define ONLINE_CALLBACKS 8
static OnlineStateCallback onlineCallbacks[ONLINE_CALLBACKS];

/* Now, as a file time: 100 ns steps since 1601-01-01 UTC. */
static uint64_t now(void)
{
    return ((uint64_t)time(NULL) + 11644473600ull) * 10000000ull;
}

static void setupStore(Store *s)
{
    s->license = (Handle){ LICENSE, s, 0 };
    s->listing = (Handle){ LISTING, s, 0 };
    for (uint32_t i = 0; i < PRODUCT_COUNT; i++) {
        s->productLicenses[i] = (Handle){ PRODUCT_LICENSE, s, i };
        s->productListings[i] = (Handle){ PRODUCT_LISTING, s, i };
    }
    s->trialEnd = now() + 30ull * 24 * 3600 * 10000000ull;
}

__attribute__((constructor)) static void setup(void)
{
    setupStore(&app);
    setupStore(&simulator);
}

static Handle *expect(void *h, enum Tag tag, const char *entryPoint)
{
    if (h == NULL || ((Handle *)h)->tag != tag) {
        fprintf(stderr, "ConsoleUtils stand-in: %s was given a handle of the wrong kind (%p)\n", entryPoint, h);
        abort();
    }
    return h;
}

static Handle *newHandle(enum Tag tag, Store *store, uint32_t index)
{
    Handle *h = malloc(sizeof(Handle));
    *h = (Handle){ tag, store, index };
    return h;
}

static void freeHandle(void *h, enum Tag tag, const char *entryPoint)
{
    expect(h, tag, entryPoint)->tag = 0;
    free(h);
}

static int sameString(const char16_t *a, const char16_t *b)
{
    if (a == NULL || b == NULL)
        return 0;
    while (*a && *a == *b) {
        a++;
        b++;
    }
    return *a == *b;
}

static char16_t *copyString(const char16_t *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    char16_t *c = malloc((n + 1) * sizeof(char16_t));
    memcpy(c, s, (n + 1) * sizeof(char16_t));
    return c;
}

static int productIndex(const char16_t *id)
{
    for (int i = 0; i < PRODUCT_COUNT; i++)
        if (sameString(productIds[i], id))
            return i;
    return -1;
}

/* System UI: shown to the signed-in user and closed with success. */
static int32_t showUI(int64_t userId, ActionCallback callback, void *userData)
{
    if (userId != SIGNED_IN_USER)
        return 0;
    callback(S_OK, ASYNC_COMPLETED, userData);
    return 1;
}

/* ---- ConsoleUtilsPlugin ---- */

EXPORT int32_t InitializePlugin(int32_t creationFlags) { return 0; }
EXPORT int32_t UpdatePlugin(void) { return 0; }
EXPORT int32_t GetConsoleOnlineState(void) { return ONLINE; }

EXPORT void RegisterOnlineStateChangedCallback(OnlineStateCallback callback)
{
    for (int i = 0; i < ONLINE_CALLBACKS; i++)
        if (onlineCallbacks[i] == NULL) {
            onlineCallbacks[i] = callback;
            return;
        }
}

EXPORT void RemoveOnlineStateChangedCallback(OnlineStateCallback callback)
{
    for (int i = 0; i < ONLINE_CALLBACKS; i++)
        if (onlineCallbacks[i] == callback)
            onlineCallbacks[i] = NULL;
}

EXPORT int32_t RequestBandwidthMeasurement(BandwidthCallback callback)
{
    callback(1000000.0f, 10000000.0f);
    return 1;
}

EXPORT int32_t ShowMiniGuide(int32_t userid, ActionCallback callback, void *userData) { return showUI(userid, callback, userData); }
EXPORT int32_t ShowEpg(int32_t userid, ActionCallback callback, void *userData) { return showUI(userid, callback, userData); }
EXPORT const char16_t *PrimaryServiceConfigId(void) { return u"00000000-0000-0000-0000-5354414e4449"; }
EXPORT const char16_t *SandboxId(void) { return u"STANDIN.0"; }
EXPORT const char16_t *TitleId(void) { return u"5354414E"; }
EXPORT int32_t ShowHelp(int32_t userId, ActionCallback callback, void *userData) { return showUI(userId, callback, userData); }

EXPORT int32_t ShowForError(const char16_t *appContext, uint32_t hResult, ActionCallback callback, void *userData)
{
    return showUI(SIGNED_IN_USER, callback, userData);
}

EXPORT int32_t LaunchKinectSetupUIAsync(uint32_t userId, ActionCallback callback, void *userData) { return showUI(userId, callback, userData); }
EXPORT int32_t LaunchPartyUIAsync(uint32_t userId, ActionCallback callback, void *userData) { return showUI(userId, callback, userData); }

EXPORT int32_t ShowComposeMessageUIAsync(uint32_t userId, const char16_t *defaultMessageText, const char16_t **recipientUserIdList,
    int32_t numRecipientUserIdList, ActionCallback callback, void *userData)
{
    return showUI(userId, callback, userData);
}

EXPORT int32_t ShowMiniGuideWithCommandUIAsync(int32_t userId, int32_t command, ActionCallback callback, void *userData)
{
    return showUI(userId, callback, userData);
}

EXPORT int32_t ShowProfileCardUIAsync(int32_t userId, const char16_t *targetXuid, ActionCallback callback, void *userData)
{
    return showUI(userId, callback, userData);
}

EXPORT int32_t ShowSendInvitesUIAsync(int32_t userId, ActionCallback callback, void *userData) { return showUI(userId, callback, userData); }
EXPORT int32_t SnapDefaultBroadcastApp(int32_t userId, ActionCallback callback, void *userData) { return showUI(userId, callback, userData); }

EXPORT int32_t LaunchAchievementsUIAsync(uint32_t userId, uint32_t titleId, ActionCallback callback, void *userData)
{
    return showUI(userId, callback, userData);
}

EXPORT int32_t LaunchRecentPlayersUIAsync(uint32_t userId, ActionCallback callback, void *userData) { return showUI(userId, callback, userData); }

/* The user confirms the picker as offered: the preselected people, topped up in order from those to select
 * from until the minimum is reached, never more than the maximum (0: no maximum). */
EXPORT int32_t ShowPeoplePickerUIAsync(uint32_t userId, const char16_t *promptText,
    const char16_t **selectFromUserIdList, int32_t numSelectFrom, const char16_t **preselectedUserIdList, int32_t numPreselected,
    uint32_t minimumSelectionCount, uint32_t maximumSelectionCount, ObjectCallback callback, void *userData)
{
    if (userId != SIGNED_IN_USER)
        return 0;
    uint32_t max = maximumSelectionCount ? maximumSelectionCount : (uint32_t)(numPreselected + numSelectFrom);
    PeopleList *list = malloc(sizeof(PeopleList));
    list->tag = PEOPLE_LIST;
    list->length = 0;
    list->names = malloc((numPreselected + numSelectFrom + 1) * sizeof(char16_t *));
    for (int32_t i = 0; i < numPreselected && list->length < max; i++)
        list->names[list->length++] = copyString(preselectedUserIdList[i]);
    for (int32_t i = 0; i < numSelectFrom && list->length < minimumSelectionCount && list->length < max; i++) {
        int picked = 0;
        for (uint32_t j = 0; j < list->length; j++)
            picked |= sameString(list->names[j], selectFromUserIdList[i]);
        if (!picked)
            list->names[list->length++] = copyString(selectFromUserIdList[i]);
    }
    callback(S_OK, list, userData);
    return 1;
}

EXPORT int32_t TrySnapOther(uint32_t userId, const char16_t *uri, SnapCallback callback, void *userData)
{
    if (userId != SIGNED_IN_USER)
        return 0;
    callback(S_OK, 1, userData);
    return 1;
}

EXPORT int32_t TrySnapSelf(SnapCallback callback, void *userData)
{
    callback(S_OK, 1, userData);
    return 1;
}

EXPORT const char16_t *PeopleList_GetAt(void *self, uint32_t idx)
{
    PeopleList *list = (PeopleList *)expect(self, PEOPLE_LIST, "PeopleList_GetAt");
    return idx < list->length ? list->names[idx] : NULL;
}

EXPORT uint32_t PeopleList_Length(void *self)
{
    return ((PeopleList *)expect(self, PEOPLE_LIST, "PeopleList_Length"))->length;
}

EXPORT void PeopleList_Dispose(void *self)
{
    PeopleList *list = (PeopleList *)expect(self, PEOPLE_LIST, "PeopleList_Dispose");
    for (uint32_t i = 0; i < list->length; i++)
        free(list->names[i]);
    free(list->names);
    list->tag = 0;
    free(list);
}

/* ---- CurrentApp and CurrentAppSimulator: the same store answers over two states ---- */

static int32_t noReceipt(StringCallback callback, void *userData)
{
    callback(S_OK, NULL, userData);
    return 1;
}

static int32_t loadListing(Store *s, ObjectCallback callback, void *userData)
{
    callback(S_OK, &s->listing, userData);
    return 1;
}

EXPORT const char16_t *CurrentApp_LinkUri(void) { return app.linkUri; }
EXPORT void *CurrentApp_LicenseInformation(void) { return &app.license; }
EXPORT Guid CurrentApp_AppId(void) { return app.appId; }
EXPORT int32_t CurrentApp_GetAppReceiptAsync(StringCallback callback, void *userData) { return noReceipt(callback, userData); }

EXPORT int32_t CurrentApp_GetProductReceiptAsync(const char16_t *productId, StringCallback callback, void *userData)
{
    return noReceipt(callback, userData);
}

EXPORT int32_t CurrentApp_LoadListingInformationAsync(ObjectCallback callback, void *userData) { return loadListing(&app, callback, userData); }

EXPORT int32_t CurrentApp_RequestAppPurchaseAsync(uint8_t includeReceipt, StringCallback callback, void *userData)
{
    return noReceipt(callback, userData);
}

EXPORT int32_t CurrentApp_RequestProductPurchaseAsync(const char16_t *productId, uint8_t includeReceipt, StringCallback callback, void *userData)
{
    return noReceipt(callback, userData);
}

EXPORT const char16_t *CurrentAppSimulator_LinkUri(void) { return simulator.linkUri; }
EXPORT void *CurrentAppSimulator_LicenseInformation(void) { return &simulator.license; }
EXPORT Guid CurrentAppSimulator_AppId(void) { return simulator.appId; }
EXPORT int32_t CurrentAppSimulator_GetAppReceiptAsync(StringCallback callback, void *userData) { return noReceipt(callback, userData); }

EXPORT int32_t CurrentAppSimulator_GetProductReceiptAsync(const char16_t *productId, StringCallback callback, void *userData)
{
    return noReceipt(callback, userData);
}

EXPORT int32_t CurrentAppSimulator_LoadListingInformationAsync(ObjectCallback callback, void *userData)
{
    return loadListing(&simulator, callback, userData);
}

EXPORT int32_t CurrentAppSimulator_RequestAppPurchaseAsync(uint8_t includeReceipt, StringCallback callback, void *userData)
{
    return noReceipt(callback, userData);
}

EXPORT int32_t CurrentAppSimulator_RequestProductPurchaseAsync(const char16_t *productId, uint8_t includeReceipt,
    StringCallback callback, void *userData)
{
    return noReceipt(callback, userData);
}

/* The stand-in reads no simulator settings (they could mark things paid): the reload completes as failed. */
EXPORT int32_t CurrentAppSimulator_ReloadSimulatorAsync(const char16_t *simulatorSettingsFilePath, ActionCallback callback, void *userData)
{
    callback(0x80004001u /* E_NOTIMPL */, 3u /* AsyncStatus.Error */, userData);
    return 1;
}

/* ---- LicenseInformation and ListingInformation, with their product maps ---- */

static uint32_t mapLength(void *self, enum Tag tag, const char *entryPoint)
{
    expect(self, tag, entryPoint);
    return PRODUCT_COUNT;
}

static Handle *mapValue(Store *s, enum Tag mapTag, int index)
{
    if (index < 0)
        return NULL;
    return mapTag == LICENSE_MAP ? &s->productLicenses[index] : &s->productListings[index];
}

static void *mapLookup(void *self, enum Tag tag, const char16_t *key, const char *entryPoint)
{
    Handle *map = expect(self, tag, entryPoint);
    return mapValue(map->store, tag, productIndex(key));
}

static int32_t mapHasKey(void *self, enum Tag tag, const char16_t *key, const char *entryPoint)
{
    expect(self, tag, entryPoint);
    return productIndex(key) >= 0;
}

static void *mapFirst(void *self, enum Tag tag, enum Tag iteratorTag, const char *entryPoint)
{
    return newHandle(iteratorTag, expect(self, tag, entryPoint)->store, 0);
}

static void *iteratorCurrent(void *self, enum Tag tag, enum Tag pairTag, const char *entryPoint)
{
    Handle *it = expect(self, tag, entryPoint);
    return it->index < PRODUCT_COUNT ? newHandle(pairTag, it->store, it->index) : NULL;
}

static int32_t iteratorHasCurrent(void *self, enum Tag tag, const char *entryPoint)
{
    return expect(self, tag, entryPoint)->index < PRODUCT_COUNT;
}

static int32_t iteratorMoveNext(void *self, enum Tag tag, const char *entryPoint)
{
    Handle *it = expect(self, tag, entryPoint);
    if (it->index < PRODUCT_COUNT)
        it->index++;
    return it->index < PRODUCT_COUNT;
}

EXPORT const char16_t *LicenseInformation_CurrentLicenseUserXuid(void *self)
{
    expect(self, LICENSE, "LicenseInformation_CurrentLicenseUserXuid");
    return u"2535400000000001";
}

EXPORT uint64_t LicenseInformation_ExpirationDate(void *self)
{
    return expect(self, LICENSE, "LicenseInformation_ExpirationDate")->store->trialEnd;
}

EXPORT int32_t LicenseInformation_IsActive(void *self)
{
    return now() < expect(self, LICENSE, "LicenseInformation_IsActive")->store->trialEnd;
}

EXPORT int32_t LicenseInformation_IsTrial(void *self)
{
    expect(self, LICENSE, "LicenseInformation_IsTrial");
    return 1;
}

EXPORT void *LicenseInformation_ProductLicenses(void *self)
{
    return newHandle(LICENSE_MAP, expect(self, LICENSE, "LicenseInformation_ProductLicenses")->store, 0);
}

EXPORT uint32_t LicenseInformation_ProductLicenses_Length(void *self)
{
    return mapLength(self, LICENSE_MAP, "LicenseInformation_ProductLicenses_Length");
}

EXPORT void *LicenseInformation_ProductLicenses_Lookup(void *self, const char16_t *key)
{
    return mapLookup(self, LICENSE_MAP, key, "LicenseInformation_ProductLicenses_Lookup");
}

EXPORT int32_t LicenseInformation_ProductLicenses_HasKey(void *self, const char16_t *key)
{
    return mapHasKey(self, LICENSE_MAP, key, "LicenseInformation_ProductLicenses_HasKey");
}

EXPORT void LicenseInformation_ProductLicenses_Dispose(void *self)
{
    freeHandle(self, LICENSE_MAP, "LicenseInformation_ProductLicenses_Dispose");
}

EXPORT void *LicenseInformation_ProductLicenses_First(void *self)
{
    return mapFirst(self, LICENSE_MAP, LICENSE_ITERATOR, "LicenseInformation_ProductLicenses_First");
}

EXPORT void LicenseInformation_ProductLicenses_Iterator_Dispose(void *self)
{
    freeHandle(self, LICENSE_ITERATOR, "LicenseInformation_ProductLicenses_Iterator_Dispose");
}

EXPORT void *LicenseInformation_ProductLicenses_Iterator_Current(void *self)
{
    return iteratorCurrent(self, LICENSE_ITERATOR, LICENSE_PAIR, "LicenseInformation_ProductLicenses_Iterator_Current");
}

EXPORT int32_t LicenseInformation_ProductLicenses_Iterator_HasCurrent(void *self)
{
    return iteratorHasCurrent(self, LICENSE_ITERATOR, "LicenseInformation_ProductLicenses_Iterator_HasCurrent");
}

EXPORT int32_t LicenseInformation_ProductLicenses_Iterator_MoveNext(void *self)
{
    return iteratorMoveNext(self, LICENSE_ITERATOR, "LicenseInformation_ProductLicenses_Iterator_MoveNext");
}

EXPORT void LicenseInformation_ProductLicenses_KeyValuePair_Dispose(void *self)
{
    freeHandle(self, LICENSE_PAIR, "LicenseInformation_ProductLicenses_KeyValuePair_Dispose");
}

EXPORT const char16_t *LicenseInformation_ProductLicenses_KeyValuePair_Key(void *self)
{
    return productIds[expect(self, LICENSE_PAIR, "LicenseInformation_ProductLicenses_KeyValuePair_Key")->index];
}

EXPORT void *LicenseInformation_ProductLicenses_KeyValuePair_Value(void *self)
{
    Handle *pair = expect(self, LICENSE_PAIR, "LicenseInformation_ProductLicenses_KeyValuePair_Value");
    return &pair->store->productLicenses[pair->index];
}

EXPORT uint32_t ListingInformation_AgeRating(void *self)
{
    expect(self, LISTING, "ListingInformation_AgeRating");
    return 12;
}

EXPORT const char16_t *ListingInformation_CurrentMarket(void *self)
{
    expect(self, LISTING, "ListingInformation_CurrentMarket");
    return u"US";
}

EXPORT const char16_t *ListingInformation_Description(void *self)
{
    expect(self, LISTING, "ListingInformation_Description");
    return u"The store listing of the ConsoleUtils stand-in.";
}

EXPORT const char16_t *ListingInformation_FormattedPrice(void *self)
{
    expect(self, LISTING, "ListingInformation_FormattedPrice");
    return u"$9.99";
}

EXPORT const char16_t *ListingInformation_Name(void *self)
{
    expect(self, LISTING, "ListingInformation_Name");
    return u"Stand-in App";
}

EXPORT void *ListingInformation_ProductListings(void *self)
{
    return newHandle(LISTING_MAP, expect(self, LISTING, "ListingInformation_ProductListings")->store, 0);
}

EXPORT uint32_t ListingInformation_ProductListings_Length(void *self)
{
    return mapLength(self, LISTING_MAP, "ListingInformation_ProductListings_Length");
}

EXPORT void *ListingInformation_ProductListings_Lookup(void *self, const char16_t *key)
{
    return mapLookup(self, LISTING_MAP, key, "ListingInformation_ProductListings_Lookup");
}

EXPORT int32_t ListingInformation_ProductListings_HasKey(void *self, const char16_t *key)
{
    return mapHasKey(self, LISTING_MAP, key, "ListingInformation_ProductListings_HasKey");
}

EXPORT void ListingInformation_ProductListings_Dispose(void *self)
{
    freeHandle(self, LISTING_MAP, "ListingInformation_ProductListings_Dispose");
}

EXPORT void *ListingInformation_ProductListings_First(void *self)
{
    return mapFirst(self, LISTING_MAP, LISTING_ITERATOR, "ListingInformation_ProductListings_First");
}

EXPORT void ListingInformation_ProductListings_Iterator_Dispose(void *self)
{
    freeHandle(self, LISTING_ITERATOR, "ListingInformation_ProductListings_Iterator_Dispose");
}

EXPORT void *ListingInformation_ProductListings_Iterator_Current(void *self)
{
    return iteratorCurrent(self, LISTING_ITERATOR, LISTING_PAIR, "ListingInformation_ProductListings_Iterator_Current");
}

EXPORT int32_t ListingInformation_ProductListings_Iterator_HasCurrent(void *self)
{
    return iteratorHasCurrent(self, LISTING_ITERATOR, "ListingInformation_ProductListings_Iterator_HasCurrent");
}

EXPORT int32_t ListingInformation_ProductListings_Iterator_MoveNext(void *self)
{
    return iteratorMoveNext(self, LISTING_ITERATOR, "ListingInformation_ProductListings_Iterator_MoveNext");
}

EXPORT void ListingInformation_ProductListings_KeyValuePair_Dispose(void *self)
{
    freeHandle(self, LISTING_PAIR, "ListingInformation_ProductListings_KeyValuePair_Dispose");
}

EXPORT const char16_t *ListingInformation_ProductListings_KeyValuePair_Key(void *self)
{
    return productIds[expect(self, LISTING_PAIR, "ListingInformation_ProductListings_KeyValuePair_Key")->index];
}

EXPORT void *ListingInformation_ProductListings_KeyValuePair_Value(void *self)
{
    Handle *pair = expect(self, LISTING_PAIR, "ListingInformation_ProductListings_KeyValuePair_Value");
    return &pair->store->productListings[pair->index];
}

/* ---- ProductLicense and ProductListing: entries of the maps, owned by the store ---- */

/* No product is paid for: no product licence is active, and none has an expiration date (file time 0). */
EXPORT uint64_t ProductLicense_ExpirationDate(void *self)
{
    expect(self, PRODUCT_LICENSE, "ProductLicense_ExpirationDate");
    return 0;
}

EXPORT int32_t ProductLicense_IsActive(void *self)
{
    expect(self, PRODUCT_LICENSE, "ProductLicense_IsActive");
    return 0;
}

EXPORT const char16_t *ProductLicense_ProductId(void *self)
{
    return productIds[expect(self, PRODUCT_LICENSE, "ProductLicense_ProductId")->index];
}

EXPORT const char16_t *ProductListing_FormattedPrice(void *self)
{
    return productPrices[expect(self, PRODUCT_LISTING, "ProductListing_FormattedPrice")->index];
}

EXPORT const char16_t *ProductListing_Name(void *self)
{
    return productNames[expect(self, PRODUCT_LISTING, "ProductListing_Name")->index];
}

EXPORT const char16_t *ProductListing_ProductId(void *self)
{
    return productIds[expect(self, PRODUCT_LISTING, "ProductListing_ProductId")->index];
}
