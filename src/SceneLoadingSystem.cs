/*
 * Runs a loading screen that stays alive across the scene change. `Start` reads the target scene
 * name and the required asset bundles from `DataPass`. It shows a background picture once that
 * picture's bundle, or the shared scene-data preload, is ready, and meanwhile loads the required
 * bundles and a random hero model for display. `Update` starts the async scene load only after
 * bundle preparation ends, keeps activation held, and fills the progress bar from finished bundles
 * and scene progress. At 0.8 it fires `FadeOutFunction`, which by default lets the scene activate.
 * `destroySceneLoadingObject` removes the screen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Utilities;

public class SceneLoadingSystem : MonoBehaviour
{
    /// <summary>
    /// Key names used with `DataPass`. `Start` reads these first two to learn which scene and
    /// bundles to load.
    /// </summary>
    public static readonly string SceneToLoad = "LOADING_SYSTEM_ToLoad";
    public static readonly string AssetsToLoad = "LOADING_SYSTEM_AssetsToLoad";

    public static readonly string STORY_DATAPASS_NAME = "StoryData";
    public static readonly string INGAME_MODE = "INGAME_MODE";
    public static readonly string INGAME_COME_FROM_SCENE = "INGAME_COME_FROM_SCENE";
    public static readonly string UI_CONFIG_STACK = "UI_CONFIG_STACK";
    public static readonly string IsFromInGame = "IsFromInGame";
    public static readonly string IsUIOnline = "IsUIOnline";
    public static readonly string NORMAL_FIGHT_DATA = "NORMAL_FIGHT_DATA";
    public static readonly string ARENA_FIGHT_DATA = "ARENA_FIGHT_DATA";
    public static readonly string FARQUEST_FIGHT_DATA = "FARQUEST_FIGHT_DATA";
    public static readonly string SUMMITARENA_FIGHT_DATA = "SUMMITARENA_FIGHT_DATA";
    public static readonly string COOP_FIGHT_DATA = "COOP_FIGHT_DATA";
    public static readonly string COOP_DISCONNECT_REASON = "COOP_DISCONNECT_REASON";
    public static readonly string STAGE = "STAGE";

    public readonly float STORY_BACKGROUND_FADETIME = 0.5f;
    private bool coopDisconnect;

    /// <summary>
    /// Set to the number of scene-loading bundles and decremented as each preload finishes.
    /// </summary>
    private static int s_preloadingSceneDataCount;

    /// <summary>
    /// Returns true once the counter has reached zero, and false while preloads are still
    /// outstanding.
    /// </summary>
    public static bool IsStillPreloadingSceneData
    {
        get { return s_preloadingSceneDataCount == 0 ? true : false; }
    }

    private IEnumerator m_waitForPreLoad;

    /// <summary>
    /// Called with the patcher's state. It does nothing until the state is `Done`, then preloads
    /// every available scene-loading bundle that appears in the patched version table. It runs on
    /// `CoroutineRunner`, so the loads are not tied to this component. Afterwards it clears the
    /// patcher's state callback so it runs only once.
    /// </summary>
    public static void setFirstLoadingData(AssetBundlePatcherState_New patcherState)
    {
        if (patcherState == AssetBundlePatcherState_New.Done)
        {
            List<string> sceneBundle = new List<string>();
            List<SceneLoadingExcelEntity> sceneList = SceneLoadingExcelManager.Instance.getAvailable();
            foreach (SceneLoadingExcelEntity s in sceneList)
            {
                sceneBundle.Add(s.bundleName);
            }

            // The counter is set before any load starts, so a load finishing early cannot push it
            // below its final expected value.
            s_preloadingSceneDataCount = sceneBundle.Count;
            for (int i = 0; i < sceneBundle.Count; ++i)
            {
                string assetBundleName = sceneBundle[i];
                
                if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(assetBundleName + ".unity3d"))
                {
                    SingleBundleVersion singleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[assetBundleName + ".unity3d"];
                    CoroutineRunner.Instance.StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(assetBundleName + ".unity3d", singleVersion.version, singleVersion.crcCode, true, (loadedBundleName) => { s_preloadingSceneDataCount--; }, null));
                }
            }
            DorvimexAssetBundlePatcher_New.Instance.setOnStateChangeCallback(null);
        }
    }

    public Transform storyArea;
    public UnityEngine.UI.Image background;
    public GameObject modelArea;
    public UnityEngine.UI.Text txtProgress;
    public UnityEngine.UI.Image imgProgressBar;
    public UnityEngine.UI.Text txtGameTips;
    public UnityEngine.UI.Text content1;
    public UnityEngine.UI.Text content2;
    public float outerCounter;

    public System.Action FadeInFunction;
    public System.Action FadeOutFunction;

    /// <summary>
    /// Empty handlers are attached so the invocation lists are never empty. Fade-out always ends by
    /// allowing scene activation.
    /// </summary>
    private void Awake()
    {
        instance = this;

        FadeInFunction += () => { };
        FadeOutFunction += () => { StartLevelActivation(); };
        this.doneAssetBundle = 0;
        // Keeps this object through the scene load that it starts itself.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Stops the UI wait coroutine so it cannot touch `background` after destruction.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        if (m_waitForPreLoad != null)
        {
            StopCoroutine(m_waitForPreLoad);
            m_waitForPreLoad = null;
        }
    }

    /// <summary>
    /// Activation is granted only when no co-op disconnect was flagged.
    /// </summary>
    public void StartLevelActivation()
    {
        Resources.UnloadUnusedAssets();
        m_asyncOperation.allowSceneActivation = true && !coopDisconnect;
    }

    /// <summary>
    /// Unloads every loaded bundle that is not required, then loads the required ones one after
    /// another; each `yield return StartCoroutine` waits for the load to finish. Version and CRC
    /// are overwritten from the patched table when the bundle is listed there. Each completion
    /// preloads the bundle's cache entry and raises `doneAssetBundle`, which feeds the progress
    /// bar. A null or empty set unloads everything.
    /// </summary>
    public IEnumerator PrepareAssets(Dictionary<string, UnityAssetBundleInformation> requiredAssetBundles)
    {
        yield return null;

        // The keys are copied into a list first, so the loop does not run over the live dictionary
        // while bundles are unloaded.
        List<string> nowBundles = new List<string>(DorvimexAssetBundleReader.AssetBundles.Keys);
        
        if (requiredAssetBundles != null && requiredAssetBundles.Count > 0)
        {
            foreach (string bundle in nowBundles)
            {
                if (!requiredAssetBundles.ContainsKey(bundle))
                {
                    DorvimexAssetBundleReader.UnloadAssetBundle(bundle);
                }
            }

            int index = 0;
            AssetBundleCacheManager.Instance.clearAllCache();

            foreach (string abName in requiredAssetBundles.Keys)
            {
                string abNameWithoutSuffix = abName.Replace(".unity3d", string.Empty);
                if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
                {
                    SingleBundleVersion singleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
                    requiredAssetBundles[abName].Version = singleVersion.version;
                    requiredAssetBundles[abName].CRC = singleVersion.crcCode;
                }
                
                yield return null;
                // This local function captures this iteration's `abNameWithoutSuffix`, so each
                // completion looks up the matching data entry.
                void callback(string callbackABName)
                {
                    Dorvimex.Game.Entity.AssetBundleExcelEntity abExcelEntity = Dorvimex.Core.Data.DataWithIDManager<Dorvimex.Game.Entity.AssetBundleExcelEntity, string>.Instance.GetDataByID(abNameWithoutSuffix);
                    AssetBundleCacheManager.Instance.preloadCache(abExcelEntity);
                    this.doneAssetBundle++;
                }
                yield return StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, requiredAssetBundles[abName].Version, requiredAssetBundles[abName].CRC, false, callback, null));
            }
        }
        else
        {
            foreach(string bundle in nowBundles)
            {
                DorvimexAssetBundleReader.UnloadAssetBundle(bundle);
            }
        }
    }

    /// <summary>
    /// `m_loadAssetComplete` is set even when no scene name was given. `Update` polls this flag.
    /// </summary>
    IEnumerator LoadAssets()
    {
        if(m_levelToLoad != null)
        {
            yield return StartCoroutine(PrepareAssets(m_assetsToLoad));
        }
        m_loadAssetComplete = true;
        yield return null;
    }

    private bool waitLoadingPicture = true;

    void Start()
    {
        // The loading-picture bundle loads on `CoroutineRunner`, and its callback clears
        // `waitLoadingPicture`, which releases `waitForLoadUI`.
        string loadingPicture = ChangeSceneHelper.getLoadingPicture();
        if(loadingPicture != string.Empty)
        {
            waitLoadingPicture = true;
            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(loadingPicture + ".unity3d"))
            {
                SingleBundleVersion singleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[loadingPicture + ".unity3d"];
                CoroutineRunner.Instance.StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(loadingPicture + ".unity3d", singleVersion.version, singleVersion.crcCode, true, (assetBundleName) => { waitLoadingPicture = false; }, null));
            }
        }

        this.m_waitForPreLoad = waitForLoadUI();
        StartCoroutine(m_waitForPreLoad);

        HeroExcelEntity nextSceneLoading = null;
        // The hero chosen as "next" becomes "current", and `loadUI` reads it back.
        DataPass.GetParameter<HeroExcelEntity>("SceneLoadingNext", out nextSceneLoading);
        DataPass.SetParameter<HeroExcelEntity>("SceneLoadingCurrent", nextSceneLoading, true);

        setTipText();
        this.coopDisconnect = false;
        this.outerCounter = 0f;

        // The target scene and bundle set must be read here, before `LoadAssets` and `Update` use
        // them.
        DataPass.GetParameter<string>(SceneToLoad, out m_levelToLoad, true);
        DataPass.GetParameter<Dictionary<string, UnityAssetBundleInformation>>(AssetsToLoad, out m_assetsToLoad, true);

        if (FadeInFunction != null && FadeInFunction.GetInvocationList().Length > 0)
        {
            FadeInFunction.Invoke();
        }

        StartCoroutine(LoadAssets());
        StartCoroutine(LoadModel());

        DontDestroy.Instance.adjustCanvas(Camera.main);
    }

    /// <summary>
    /// Loads with activation held off, so the scene stays hidden until `StartLevelActivation` or
    /// the start button allows it.
    /// </summary>
    private void StartLoading()
    {
        if(m_levelToLoad != null)
        {
            m_asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(m_levelToLoad);
            m_asyncOperation.allowSceneActivation = false;
        }
    }

    /// <summary>
    /// The background stays black until its source is ready. With no picture name, it waits for the
    /// scene-data preload counter to reach zero; otherwise it waits for the picture bundle
    /// callback.
    /// </summary>
    IEnumerator waitForLoadUI()
    {
        background.color = Color.black;
        string curPicture = ChangeSceneHelper.getLoadingPicture();
        if (curPicture == string.Empty)
        {
            while (!IsStillPreloadingSceneData)
            {
                yield return null;
            }
        }
        else
        {
            while(waitLoadingPicture)
            {
                yield return null;
            }
        }

        loadUI();
        this.m_waitForPreLoad = null;
    }

    private void loadUI()
    {
        Sprite bgSprite;
        string loadingPicture = ChangeSceneHelper.getLoadingPicture();
        if(loadingPicture == string.Empty)
        {
            HeroExcelEntity nextSceneLoading;
            DataPass.GetParameter<HeroExcelEntity>("SceneLoadingCurrent", out nextSceneLoading);
            // When no current entry exists, one is chosen from the member key.
            if(nextSceneLoading == null)//第一次進入時current是空的
            {
                nextSceneLoading = setSceneLoadingData();
            }
            // The asset path is a template containing {0} under the chosen background's folder.
            bgSprite = DorvimexAssetBundleReader.LoadAsset<Sprite>(nextSceneLoading.sceneLoadingBackground, "Assets/Media/UI/DIRECTLOAD/SceneLoadingObject/" + nextSceneLoading.sceneLoadingBackground + "/{0}.png", nextSceneLoading.sceneLoadingBundleName + ".unity3d");
        }
        else
        {
            bgSprite = DorvimexAssetBundleReader.LoadAsset<Sprite>(loadingPicture.Replace("UI_AB_", string.Empty), "Assets/Media/UI/DIRECTLOAD/LoadingPicture/{0}.png", loadingPicture + ".unity3d");
        }

        background.sprite = bgSprite;
        background.color = Color.white;
    }

    /// <summary>
    /// Picks a background by member key modulo list size. For example, memberKey 7 with 3 entries
    /// gives index 1, so the same member always sees the same background. It stores the choice as
    /// `"SceneLoadingCurrent"`. With an empty list it returns a blank entity and stores nothing.
    /// </summary>
    public HeroExcelEntity setSceneLoadingData()
    {
        System.Random randomStream = new System.Random();
        int now_randomStreamMax = 0;
        if (now_randomStreamMax == 0)
        {
            HeroExcelEntity curSceneLoading = new HeroExcelEntity();
            List<SceneLoadingExcelEntity> sceneList = SceneLoadingExcelManager.Instance.getAvailable();
            if (sceneList.Count > 0)
            {
                int index = DataManager.Instance.GetPlayerData.memberDBEntity.memberKey % sceneList.Count;
                curSceneLoading.sceneLoadingBackground = sceneList[index].background;
                curSceneLoading.sceneLoadingBundleName = sceneList[index].bundleName;
                DataPass.SetParameter<HeroExcelEntity>("SceneLoadingCurrent", curSceneLoading, true);
            }
            return curSceneLoading;
        }
        else
        {
            List<HeroExcelEntity> heroList = HeroExcelManager.Instance.getSceneLoadingHero();

            int nextHeroIndex = 0;
            if (heroList.Count > 0)
            {
                nextHeroIndex = randomStream.Next(0, heroList.Count);
                DataPass.SetParameter<HeroExcelEntity>("SceneLoadingCurrent", heroList[nextHeroIndex], true);
            }
            return heroList[nextHeroIndex];
        }
    }

    private void loadSceneLoadingBundle(string abName)
    {
        if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName + ".unity3d"))
        {
            SingleBundleVersion singleVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName + ".unity3d"];
            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName + ".unity3d", singleVersion.version, singleVersion.crcCode, true, null, null));
        }
    }

    private void setTipText()
    {
        SceneLoadingExcelEntity textEntity = SceneLoadingExcelManager.Instance.getSceneLoadingText();
        content1.text = textEntity.content1;
        content2.text = textEntity.content2;
    }

    /// <summary>
    /// Waits one frame, then picks a random hero; `Next`'s upper bound is exclusive, so any list
    /// index can come up. `heroId` is kept for `onLoadABDone`. The model appears only if the hero's
    /// bundle is in the patched table.
    /// </summary>
    IEnumerator LoadModel()
    {
        yield return 0;

        List<HeroExcelEntity> getHeroList = HeroExcelManager.Instance.GetList;
        System.Random ran = new System.Random();
        int heroIndex = ran.Next(0, getHeroList.Count);

        string heroName = getHeroList[heroIndex].heroPrefab;
        heroId = getHeroList[heroIndex].id;

        string abName = heroName + ".unity3d";
        if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
        {
            SingleBundleVersion abInfo = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];

            StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, abInfo.version, abInfo.crcCode, true, onLoadABDone, null));
        }
    }

    /// <summary>
    /// Instantiates the hero prefab under `modelArea`, replacing any earlier model. It applies the
    /// loading-screen sorting layer, skins and animation, then unloads the bundle.
    /// </summary>
    void onLoadABDone(string abName)
    {
        string heroName = abName.Replace(".unity3d", string.Empty);
        string endOfPath = "_Character_";
        GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(endOfPath, "Assets/Media/Ingame/Character/" + heroName + "/{0}.prefab", abName);

        GameObject character = (GameObject)Instantiate(prefab);
        if (character != null)
        {
            if (this.modelArea.transform.childCount > 0)
            {
                foreach (Transform child in this.modelArea.transform)
                {
                    Destroy(child.gameObject);
                }
            }
            character.transform.parent = this.modelArea.transform;
            character.transform.localScale = this.CharacterModelScaleSize;
            character.transform.localPosition = Vector3.zero;

            BattleUnitAI battleUnitAI = character.GetComponent<BattleUnitAI>();
            characterAnimator = battleUnitAI.m_animator;
            battleUnitAI.setSortingLayer("LoadingScene");
            battleUnitAI.setSortingLayerOrder(1);
            // `Destroy` takes effect at the end of the frame, so the component is still usable in
            // the lines below.
            Destroy(battleUnitAI);

            GameObjectExtension.setLayerRecursive(this.modelArea.gameObject, -1, 16);

            Renderer[] renderers = character.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                Material[] materials = r.sharedMaterials;
                for (int i = 0; i < materials.Length; i++)
                    materials[i].shader = Shader.Find(materials[i].shader.name);
            }

            System.Random rd = new System.Random();
            // The quality is 0, 1 or 2, and it selects the awaken record keyed "id_quality". For
            // example, hero 12 with quality 2 looks up "12_2".
            int heroQuality = rd.Next(0, 3);
            HeroAwakenExcelEntity theHero = HeroAwakenExcelManager.Instance.GetDataByID(heroId + "_" + heroQuality);
            List<string> skinSet = theHero.skin;

            SkeletonRenderer skeleton = battleUnitAI.getSkeleton();
            // Every skin name that exists is applied in order, so the last one found is the skin
            // that stays.
            for (int i = 0; i < skinSet.Count; i++)
            {
                Spine.Skin sk = skeleton.skeleton.data.FindSkin(skinSet[i]);
                if (sk != null)
                {
                    skeleton.skeleton.SetSkin(skinSet[i]);
                }
            }

            Destroy(character.GetComponent<Rigidbody2D>());
            Destroy(character.GetComponent<BoxCollider2D>());
            Destroy(character.GetComponent<BattleUnitAI>());
        }

        DorvimexAssetBundleReader.UnloadAssetBundle(abName);
        characterAnimator.SetTrigger("Run");
        characterAnimator.SetFloat("Speed", 10f);
        StartCoroutine(delayShow(character));
    }

    /// <summary>
    /// Parks the model far away for one fixed-update step before returning it to the origin.
    /// </summary>
    IEnumerator delayShow(GameObject charObj)
    {
        charObj.transform.localPosition = new Vector3(1000f, 1000f, 0.0f);
        yield return new WaitForFixedUpdate();
        charObj.transform.localPosition = Vector3.zero;
    }

    private void Update()
    {
        // The scene load begins only once bundle preparation is done and no load is running yet.
        if (m_loadAssetComplete && m_asyncOperation == null)
        {
            StartLoading();
        }
        
        if (m_assetsToLoad != null && m_assetsToLoad.Count > 0)
        {
            this.ABprogress = (float)this.doneAssetBundle / (float)m_assetsToLoad.Count;

            float value;
            if (m_asyncOperation == null)
            {
                value = 0f;
            }
            else
            {
                value = m_asyncOperation.progress;
            }

            // Bundles weigh 70% and scene progress 30%, and the total is scaled to at most 85%.
            // For example, 3 of 4 bundles (0.75) and scene progress 0.5 give (0.525+0.15)*0.85 ≈
            // 0.574, shown as "57%". `outerCounter` can push the display past 85%.
            float progress = (ABprogress * 0.7f + value * 0.3f) * 85 / 100;
            float realProgress = Mathf.Clamp(progress, 0, 85 / 100f);
            imgProgressBar.fillAmount = Mathf.Clamp01(realProgress + outerCounter);
            txtProgress.text = Mathf.Clamp01(realProgress + outerCounter).ToString("0%"); 
        }
        else
        {
            float p;
            if (m_asyncOperation == null)
            {
                p = 0f;
            }
            else
            {
                p = m_asyncOperation.progress;
            }

            imgProgressBar.fillAmount = Mathf.Clamp01(p + outerCounter);
            txtProgress.text = Mathf.Clamp01(p + outerCounter).ToString("0%");
        }

        // With activation held, Unity's scene progress stops at 0.9, so 0.8 is reachable before
        // activation. `m_transitionStarted` makes the fade-out fire only once.
        if (m_asyncOperation != null && m_asyncOperation.progress >= 0.8f && m_transitionStarted == false && m_loadAssetComplete)
        {
            m_transitionStarted = true;

            if (FadeOutFunction != null && FadeOutFunction.GetInvocationList().Length > 0)
            {
                FadeOutFunction.Invoke();
            }
        }
    }

    /// <summary>
    /// Adds to the amount shown beyond the computed progress; the display stays clamped to 0–1.
    /// </summary>
    public void addOuterCounter(float counter)
    {
        outerCounter += counter;
    }

    static SceneLoadingSystem instance;

    public static SceneLoadingSystem Instance
    {
        get { return instance; }
    }

    #region Support for NGUI event system

    /// <summary>
    /// Grants activation directly, without `StartLevelActivation`'s unused-asset unload, and still
    /// not after a co-op disconnect.
    /// </summary>
    public void onClickStartButton()
    {
        m_asyncOperation.allowSceneActivation = true && !coopDisconnect;
    }

    #endregion Support for NGUI event system

    private AsyncOperation m_asyncOperation;

    private bool m_transitionStarted;
    private bool m_loadAssetComplete;

    private string m_levelToLoad;

    private Dictionary<string, UnityAssetBundleInformation> m_assetsToLoad;

    /// <summary>
    /// Local scale applied to the displayed hero model.
    /// </summary>
    private Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);

    private int doneAssetBundle;

    private int heroId;
    private Animator characterAnimator;

    private float ABprogress;

    public void destroySceneLoadingObject()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
            instance = null;
            DontDestroy.Instance.adjustCanvas(Camera.main);
        }
    }

    /// <summary>
    /// The flag is set before destruction, so any later activation request leaves
    /// `allowSceneActivation` false.
    /// </summary>
    public void coopDisconnectFunc()
    {
        this.coopDisconnect = true;
        destroySceneLoadingObject();
    }
}
