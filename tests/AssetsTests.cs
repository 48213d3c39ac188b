/*
 * Tests the asset patcher and bundle cache against files in a temporary folder, and the store
 * controller's answer to a purchase. The patcher is stepped through its states by setting each
 * state and then running frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[Collection("Engine")]
public class AssetsTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a reset engine.
    /// </summary>
    public AssetsTests() { Engine.Reset(); }

    [Fact]
    public void PatcherReadsTheServedVersionListLoadsTheListedBundlesAndStopsAtTheMissingOne()
    {
        // The version list and the hero bundle are served from a folder on this machine; the
        // other listed bundle is nowhere.
        string root = Path.Combine(Path.GetTempPath(), "assets-test-" + Guid.NewGuid().ToString("N"));
        Hall.ForgetDataServerAddress();
        // The address is read only after the format is set, so the list file and the hero folder
        // land under the temporary root.
        Config.DataServerAddressFormat = root + "/Version_{0}/{1}/";
        string server = Config.DataServerAddress;
        string hero = "AssetsTestHero.unity3d", missing = "AssetsTestMissing.unity3d";
        string heroFolder = Path.Combine(server, hero);
        Directory.CreateDirectory(heroFolder);
        // The hero's folder holds one empty main prefab; the missing bundle gets no folder at all.
        File.WriteAllText(Path.Combine(heroFolder, "0_Main.prefab"), string.Empty);
        var list = new TotalAssetBundleVersion(3);
        list.bundleVersions.Add(hero, new SingleBundleVersion(hero, 2));
        list.bundleVersions.Add(missing, new SingleBundleVersion(missing, 1));
        using (Stream stream = new FileStream(Path.Combine(server, Config.AssetBundleVersonFileName), FileMode.Create))
        {
            TotalAssetBundleVersion.storeToStream(stream, list);
        }
        try
        {
            var patcher = new GameObject("patcher").AddComponent<DorvimexAssetBundlePatcher_New>();
            patcher.stateChange(AssetBundlePatcherState_New.GameVersionDataLoaded);
            // Runs at most five frames, ending early once the list is loaded.
            for (int i = 0; i < 5 && patcher.patcherState != AssetBundlePatcherState_New.ABVersionDataLoaded; i++) Engine.RunFrame();
            // Assert.Equal compares sequences in order, so the keys come back in the order they
            // were added.
            Assert.Equal(new[] { hero, missing }, patcher.newBundleVersion.bundleVersions.Keys);

            // The server list needs the game server; the bundle step comes after it.
            patcher.stateChange(AssetBundlePatcherState_New.ServerListLoaded);
            for (int i = 0; i < 10; i++) Engine.RunFrame();
            Assert.Equal(2, patcher.assetBundleTotalCount);
            Assert.Equal(1, patcher.assetBundleDoneCount);
            // Two bundles are listed and one is loaded, and the missing one leaves the patcher in
            // its bundle error state.
            Assert.Equal(AssetBundlePatcherState_New.ERROR_AssetBundle, patcher.patcherState);

            var cache = new GameObject("cache").AddComponent<AssetBundleCacheManager>();
            foreach (string name in new[] { "AssetsTestHero", "AssetsTestMissing" })
            {
                cache.preloadCache(new AssetBundleExcelEntity { assetBundleName = name, filePath = "Assets/Media/Ingame/Character/" + name, assetBundlePreloadType = AssetBundlePreloadType.MainAsset_Character });
            }
            Assert.NotNull(cache.getMainAssetFromCache<UnityEngine.Object>(hero));
            // The missing bundle still gets a cache entry, but there is no main asset in it.
            Assert.True(cache.mainPrefabCaches.ContainsKey("AssetsTestMissing"));
            Assert.Null(cache.getMainAssetFromCache<UnityEngine.Object>("AssetsTestMissing"));
        }
        finally
        {
            // Runs even when an assertion fails, so the loaded bundle and the folder do not
            // outlive the test.
            DorvimexAssetBundleReader.UnloadAssetBundle(hero);
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void PurchaseThroughTheStoreControllerIsAnsweredUnpaid()
    {
        bool processed = false;
        var failure = new List<PurchaseFailureReason>();
        // The callbacks are static, so they are set before the store exists.
        UnityIABController.processPurchaseCallback = purchase => processed = true;
        UnityIABController.purchaseFailedCallback = (product, reason) => failure.Add(reason);

        var store = new GameObject("store").AddComponent<UnityIABController>();
        store.InitializePurchasing(new List<PaymentExcelEntity> { new PaymentExcelEntity { id = "diamond_100" } });
        store.BuyProductID("diamond_100");
        Engine.RunFrame();

        Assert.False(processed);
        // Assert.Single also checks that exactly one failure was reported.
        Assert.Equal(PurchaseFailureReason.PaymentDeclined, Assert.Single(failure));
    }
}
