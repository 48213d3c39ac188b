using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Dorvimex.Core.Utilities;
using UnityEngine.UI;

/// <summary>
/// Dedicated to hold all configuration
/// </summary>
public class Config
{
	public static bool TestServer = false;

	public static readonly string PKGUpdateUrl = "https://play.google.com/store/apps/details?id=com.dorvimex.sealofcodex";

	public static readonly string ServerAddress = "203.0.113.10";
	public static readonly string TestServerAddress = "203.0.113.20";

	static string m_DataServerAddress = null;

	/// <summary>
	/// Determine the address of the asset bundle data server
	/// </summary>
	/// <value>desired address of the asset bundle data server</value>
	public static string DataServerAddress
	{
		get
		{
			if (m_DataServerAddress == null)
			{
				int version = 0;
				// Only the first read loads the version file. Later reads return the cached
				// address, so changing the platform text afterwards has no effect.
				TextAsset paramFile_GameVerison = Resources.Load<TextAsset> ("Param/" + DataServerPlatformText +"/"+GameVersionFileNameWithoutTxt);
				try {
					version = Int32.Parse(paramFile_GameVerison.text);
				}
				catch (Exception) {
					version = -1;
				}

				// Integer division keeps only the hundreds, so versions 300–399 share one folder.
				// A failed parse (-1) gives folder 0.
				int version_outterNum = (int)version / 100;
                m_DataServerAddress = DataServerAddressFormat;
				// Line 46 must run first: this reads the property again, which now returns the
				// format string, and fills it in. Example: version 312 gives "Version_3" under the
				// platform folder.
				m_DataServerAddress =  string.Format(DataServerAddress, version_outterNum.ToString(), DataServerPlatformText);
				return m_DataServerAddress.ToString();			
			}
			return m_DataServerAddress;

		}
	}

    /// <summary>
    /// {0} is the version divided by 100 and {1} is DataServerPlatformText.
    /// </summary>
    public static string DataServerAddressFormat = "https://storage.example/soc-assetbundle/V3_WorldWide/Version_{0}/{1}/";

    public static string DataServerPlatformText = "Android";
	/// <summary>
	/// Both Photon addresses are built from the server fields at type initialization, so those
	/// fields must be declared above them.
	/// </summary>
	public static readonly string TestPhotonServerAddress = TestServerAddress + ":5055";
	public static readonly string PhotonServerAddress = ServerAddress + ":5055";

	public static readonly string TestBundleVersionFileName = "TestBundleVersion";
	public static readonly string BundleVersionFileName = "BundleVersion";
	public static readonly string TestBundleInformationFileName = "TestBundleInformation";
	public static readonly string BundleInformationFileName = "BundleInformation";
	public static readonly string GameVersionFileName = "_Version_Game.txt";
	public static readonly string GameVersionFileNameWithoutTxt = "_Version_Game";
	public static readonly string AssetBundleVersonFileName = "_Version_AssetBundle.dat";


	public const string SERVER_LIST_NAME="_ServerList.txt";

    public const string PREF_MACHINE_CODE = "machineCode";

	/// <summary>
	/// StreamingAssets path for Unity offical API. This directory contains original ab downloaded from the client
	/// use "Application.streamingAssetsPath" as prefix for path calculating.
	/// </summary>
    public static string streamingAssetsPathWithDir = Path.Combine(Application.streamingAssetsPath, "AssetBundle");

	/// <summary>
	/// Path reading to read asset files from SteamingAssets dir
	/// </summary>
    public static string StreamAddressForABLoad = Application.dataPath + "!assets";
	/// <summary>
	/// Path reading to read file streams(excels) from SteamingAssets dir
	/// </summary>
    public static string StreamAddressForFile = "jar:file://" + Application.dataPath + "!assets";


    public static DorvimexDeviceType DeviceType = DorvimexDeviceType.Android;

    public static bool NeedRefreshAssetBundle = false;

    /// <summary>
    /// This value is the version number that is being compared to for AssetBundle changes.
    /// </summary>
    public static int AssetBundleVersionOnDevice;

    /// <summary>
    /// This dictionary is the information of version number of data(small corpus) that is being compared to for Data changes.
    /// </summary>
    public static Dictionary<string, UnityAssetBundleInformation> AssetBundleInformationOnDevice = null;

    /// <summary>
    /// This dictionary is the information that need to download from server now.
    /// </summary>
    public static Dictionary<string, UnityAssetBundleInformation> AssetBundlesToDownload = null;
}
